/*
 * Marks a point on a bunny's running route. It supplies lane positions offset sideways from
 * itself, and when a bunny reaches it, it plays its sound, adjusts the main camera for the human
 * player, starts an animation and returns its event. Lane positions are computed on the first
 * request and cached.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Waypoint : MonoBehaviour {
	
	public AudioClip waypointSoundEffect;
	public WaypointSurface waypointSurface;
	public BunnyAnimations waypointAnimation;
	public WaypointState waypointState;
	public WaypointEvent waypointEvent;
    public CameraAngles cameraAngle = CameraAngles.Center;
    public CameraElevations cameraElevation = CameraElevations.Normal;
    public GameObject waypointEventPlayerAction;
	
	public Vector3 waypointCenter;
	public Vector3 waypointLeft;
	public Vector3 waypointRight;
	public Vector3 waypointCenterLeft;
	public Vector3 waypointCenterRight;
	
	private bool waypointReady = false;
	
	// Use this for initialization
	void Start () {
		
		if(waypointSoundEffect != null)
			audio.clip = waypointSoundEffect;
			
		// Both enums must be set to something other than NULL; otherwise an error is logged, but
		// execution continues.
		if(waypointState == WaypointState.NULL || waypointEvent == WaypointEvent.NULL){
			Debug.LogError(transform.root.name + ":" + this.transform.name + ": Neither waypointState or waypointEvent can be NULL!");	
		}
	}

	
	public Vector3 GetWaypointPosition(BunnyRunningPath p_RunPath){
	
		// The lanes are computed once from the transform at the first call, so later moves of the
		// waypoint are not reflected.
		if(!waypointReady){
			waypointReady = true;
			waypointCenter = transform.position;
			waypointLeft = transform.position + transform.right * 1.0f;
			waypointRight = transform.position + transform.right * -1.0f;
			waypointCenterLeft = transform.position + transform.right * 0.75f;
			// Left sits at +1 and Right at -1 along transform.right; the centre lanes sit at
			// ±0.75.
			waypointCenterRight = transform.position + transform.right * -0.75f;
		}

        // Fence waypoints ignore the requested lane, so every bunny passes through the centre.
        if (waypointState == WaypointState.Fence) //override the path for a fence waypoint
            return waypointCenter;


		if (p_RunPath == BunnyRunningPath.Center)
			return waypointCenter;
		else if (p_RunPath == BunnyRunningPath.Left)
			return waypointLeft;
		else if (p_RunPath == BunnyRunningPath.Right)
			return waypointRight;
		else if (p_RunPath == BunnyRunningPath.CenterLeft)
			return waypointCenterLeft;
		else if (p_RunPath == BunnyRunningPath.CenterRight)
			return waypointCenterRight;
		else
			Debug.LogError("Wrong running path parameter!");
			// An unmatched path logs an error and falls through to the origin.
			return new Vector3(0,0,0);
	}
       
    public WaypointEvent WaypointReached(GameObject p_Caller)
    {
		// AI bunnies skip the sound and camera changes; only the human player's arrival triggers
		// them.
		if (!p_Caller.GetComponent<BunnyRun>().IsAIBunny()) { //only activate camera if human player is running
	        if (!audio.isPlaying && audio.clip != null)
	            audio.Play();
	
	        BunnyCamera bunnyCamera = Camera.main.GetComponent<BunnyCamera>();
	        if (bunnyCamera.isWaypointCameraActive)
	        {
	            if (cameraAngle != CameraAngles.Auto)
	                bunnyCamera.ChangeCameraAngle(cameraAngle);
	
	            if (cameraElevation != CameraElevations.Auto)
	                bunnyCamera.ChangeCameraElevation(cameraElevation);
	        }
		}

        if (waypointAnimation != BunnyAnimations.NULL)	{
            p_Caller.transform.GetComponent<BunnyAnimation>().PlayAnimation(waypointAnimation, 0.2f);

            //SFX on HOP
            if (waypointAnimation == BunnyAnimations.Hop && !p_Caller.GetComponent<BunnyRun>().IsAIBunny()) { //if the human player, hop sfx
                Framework.SoundManager.Play("Hop");
            }
        }

        // The caller receives this waypoint's event whether or not any animation or camera change
        // happened.
        return waypointEvent;
    }
}
