using UnityEngine;

/// <summary>
/// Scriptable object for the vehicle
/// </summary>
public class SO_Vehicle : ScriptableObject {
	
	#region public members
	/// <summary>
	/// Defaults of 1 leave fence distance unscaled.
	/// </summary>
	public float bunnyFenceDistanceMultiplier = 1.0f;
	
	/// <summary>
	/// Blend times for the bunny's jump and run animations.
	/// </summary>
	public float bunnyJumpBlendTime = 0.35f;
	public float bunnyRunBlendTime = 0.5f;

	/// <summary>
	/// Y Offset of the vehicle
	/// </summary>
	public float bunnyOffsetY = 0.02f;
	#endregion
}
