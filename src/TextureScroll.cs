/*
 * Scrolls a texture by adding uvAnimationRate times frame time to a UV offset, which is applied
 * only while the renderer is enabled.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour
{
	private Vector2 uvOffset = Vector2.zero;
	public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
	private int materialIndex = 0;
	string textureName = "_MainTex";

	void LateUpdate()
	{
		uvOffset += (uvAnimationRate * Time.deltaTime);
		if (renderer.enabled)
		{
			renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
}
