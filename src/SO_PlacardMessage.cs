/*
 * Placard settings matched by localization key: label colour, optional delayed sound and show
 * time.
 */
using UnityEngine;

public class SO_PlacardMessage : ScriptableObject
{
	public string LocalizerString;
	public Color Color;
	public AudioClip AudioClip;
	public float AudioClipDelay = 0;
	public float TimeToShow = 0; // optional
}
