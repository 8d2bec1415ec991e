using UnityEngine;

/// <summary>
/// Copies what this object's camera shows into a texture (used for the character portraits).
/// </summary>
public class ScreenshotToTexture : MonoBehaviour {

	public Texture2D screenshot;

	public void SaveScreenshotToTexture()
	{
		Rect _area = GetComponent<Camera>().pixelRect;
		screenshot = new Texture2D((int)_area.width, (int)_area.height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(_area, 0, 0);
		screenshot.Apply();
	}
}
