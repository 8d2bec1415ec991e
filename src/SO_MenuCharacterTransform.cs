/*
 * Asset holding character position, rotation and scale for the main menu, other menus and
 * render-texture mode, plus flags for real-time and render-texture handling.
 */
using UnityEngine;

public class SO_MenuCharacterTransform : ScriptableObject
{
	public Vector3 mainMenuPosition;
	public Vector3 mainMenuRotation;
	public Vector3 mainMenuScale;
	
	public Vector3 defaultMenuPosition;
	public Vector3 defaultMenuRotation;
	public Vector3 defaultMenuScale;
	
	public Vector3 RenderTexturePosition;
	public Vector3 RenderTextureRotation;
	public Vector3 RenderTextureScale;
	
	public bool realTime = false;
	public bool renderTextureMode = false;
}
