using UnityEngine;

/// <summary>
/// Cycles a texture through a grid of sprite cells at fps frames per second, driven by Time.time.
/// </summary>
public class AnimatedTextureExtendedUV : MonoBehaviour {
	public int colCount = 4;
	public int rowCount = 4;
	public int rowNumber = 0;	
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	
	public bool playSound = false;
	public int soundFrame = 0;
	
	int previousFrame = 0;

	void Update ()
	{
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}

	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Calculate index
		int index  =  (int)(Time.time * fps);
		
		// repeat when exhausting all cells
		index = index % totalCells;
		
		// Size of every cell
		float sizeX =  1f / colCount;
		// With rowCount 4 each cell is 0.25 of the texture's height.
		float sizeY =  1f / rowCount;
		Vector2 Size = new Vector2(sizeX, sizeY);
		
		// split into horizontal and vertical index
		int uIndex = index % colCount;
		// With colCount 4, index 5 is at column 1, row 1.
		int vIndex = index / colCount;
		
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		float offsetX = (uIndex + colNumber) * Size.x;
		// Row 0 gets offset 0.75 when rowCount is 4, so rows count down from the top edge.
		float offsetY = (1.0f - Size.y) - (vIndex + rowNumber) * Size.y;	
		Vector2 Offset = new Vector2(offsetX, offsetY);
		
		renderer.material.SetTextureOffset( "_MainTex", Offset );
		renderer.material.SetTextureScale ( "_MainTex", Size );
		
		// The sound plays once, when the frame changes to soundFrame, and not on every Update
		// while the frame stays the same.
		if( playSound && index != previousFrame )
		{
			if( index == soundFrame )
				GetComponent<AudioSource>().Play();
		}
		
		previousFrame = index;
	}
}
