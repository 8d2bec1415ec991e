using UnityEngine;

public class WakeUp : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Starts the BunnyRun framework for a scene that is not a game scene, in Awake so it runs
        // before Start.
        FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, isGame:false);	
	}
}
