/*
 * Holds four public integer fields, all zero by default, with no behaviour.
 */
using UnityEngine;

public class SubscriptionDataHandler : MonoBehaviour
{
	public int numberOfBoys = 0;
	public int numberOfGirls = 0;
	public int youngestChild = 0;
	public int oldestChild = 0;
}
