/*
 * Component that holds an integer item ID for a button; its Start method does nothing.
 */
using UnityEngine;

public class ButtonItemId : MonoBehaviour
{
	public int itemId;

	void Start ()
	{
	}

}
