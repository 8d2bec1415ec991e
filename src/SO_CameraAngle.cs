using UnityEngine;

/// <summary>
/// Camera settings stored as an asset.
/// </summary>
public class SO_CameraAngle : ScriptableObject
{
	public bool cameraIsDelta = false;
	
	public float targetYOffset;
	public float cameraRotateSpeed;// how fast the camera rotates
	public float cameraDistanceSpeed;// how fast the camera zooms towards the target
	public float cameraDistance;// distance between camera and the target
	public float cameraSpeed;// how fast the camera moves to the destination
	public float cameraYaw = 0.0f;
	public float cameraHeight;// Player's Height
	
	/// <summary>
	/// Filled in at run time instead of being authored like the other fields.
	/// </summary>
	public float cameraDeltaTime = 0f;// DeltaTime sent from the game manager, used to run animation on the background
}
