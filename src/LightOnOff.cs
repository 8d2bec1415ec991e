/*
 * Draws a Light button that switches this object's attached Light on or off with each click.
 */
using UnityEngine;

public class LightOnOff : MonoBehaviour {
	
	void OnGUI () {
		if (GUILayout.Button ("Light")) {
			light.enabled = !light.enabled;	
		}
	}

}
