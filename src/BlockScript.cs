/*
 * Holds references to a props object and a fence object, and its methods do nothing.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour {

	public GameObject props;

	public GameObject fence;

	private bool fenceActive;

	void  Start ()
	{
	}

	private void RandomizeProps()
	{
	}

	public void DeactivateFence()
	{
	}
}
