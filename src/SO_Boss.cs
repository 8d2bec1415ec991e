/*
 * Asset holding a boss's vehicle, decal, colour, gender, scale, a vertical scale offset that
 * defaults to 1, speed, badge and sprite name.
 */
using UnityEngine;

/// <summary>
/// Scriptable object for the Boss
/// </summary>
public class SO_Boss : ScriptableObject {
	
	public CharacterModels bossVehicle;
	
	public BunnyBodyDecals bossBodyDecal;
	
	public Color bossColor;
	public BunnyGender bossGender;
	
	public Vector3 bossScale;
    public float bossOffsetYScale = 1.0f;
	public int bossSpeed;
	public Badge bossBadge;
	public string bossSpriteName;
}
