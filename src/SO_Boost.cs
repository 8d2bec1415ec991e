using UnityEngine;

/// <summary>
/// Scriptable object for boost.
/// </summary>
public class SO_Boost : ScriptableObject {

	/// <summary>
	/// Speed and acceleration used while a boost lasts.
	/// </summary>
	public int boostMaxSpeed;
	public int boostAcceleration;
	/// <summary>
	/// How long a boost lasts.
	/// </summary>
	public float boostDuration;
}
