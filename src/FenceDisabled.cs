/*
 * Shows or hides the "DisabledSign" child markers under its object and tracks whether they are
 * showing. Fences call DisableFences after a wrong answer and EnableFences after a right one.
 * Update also clears the signs once the player's bunny is waiting for an action again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FenceDisabled : MonoBehaviour
{
	public BunnyRun myBunnyRunScript;
	public List<Transform> fenceDisabledMarkers;
	public bool fencesDisabled;
	// Use this for initialization
	void Start ()
    {
		myBunnyRunScript = GameObject.FindWithTag("Player").GetComponent<BunnyRun>();

		foreach (Transform child in transform.GetComponentsInChildren<Transform>())
		{
			if ( child.name == "DisabledSign")
			{
				fenceDisabledMarkers.Add(child);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (myBunnyRunScript.ShouldWaitForAction() && fencesDisabled)
        {
            EnableFences();
        }
	}

    public void EnableFences()
    {
        foreach (Transform child in fenceDisabledMarkers)
        {
            child.renderer.enabled = false;
        }

        fencesDisabled = false;
    }

    public void DisableFences()
    {
		foreach (Transform child in fenceDisabledMarkers)
		{
			child.renderer.enabled = true;
		}

        fencesDisabled = true;
    }
}
