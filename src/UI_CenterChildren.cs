/*
 * Shifts every child of this transform so that the combined NGUI widget bounds centre on the
 * transform's position, along the chosen axes. It runs in edit mode, at Start, every frame when
 * everyFrame is set, and once when repositionNow is ticked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UI_CenterChildren : MonoBehaviour
{

	public enum Direction
	{
		None,
		Horizontal,
		Vertical,
		Both
	}

	public bool repositionNow;
	public Direction direction = Direction.Both;
	public bool everyFrame = true;
	// Use this for initialization
	void Start ()
	{
		Recenter();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (everyFrame) {
			Recenter ();
		} 

		if (repositionNow)
		{
			repositionNow = false;
			Recenter();
		}

	}

	void Recenter()
	{

		if (direction != Direction.None)
		{
			var bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
			var center = bounds.center;

			if (direction == Direction.Horizontal || direction == Direction.Both)
			{
				// Example: a transform x of 0 and a bounds centre x of 10 give an xDiff of -10,
				// and each child is translated by that amount.
				var xDiff = transform.position.x - center.x;

				foreach (Transform child in transform)
				{
					child.Translate(xDiff, 0f, 0f);
				}
			}

			if (direction == Direction.Vertical || direction == Direction.Both)
			{
				var yDiff = transform.position.y - center.y;

				foreach (Transform child in transform)
				{
					child.Translate(0f, yDiff, 0f);
				}
			}


		}
	}
}
