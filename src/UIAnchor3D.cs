using UnityEngine;

/// <summary>
/// Simple script that will keep widget anchored to the specified edge of the camera.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Anchor3D")]
public class UIAnchor3D : MonoBehaviour
{
    /// <summary>
    /// Where the widget is pinned in the camera's pixel rect; left-side values add no horizontal
    /// shift.
    /// </summary>
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
	public float xOffset = 0f;
	public float yOffset = 0f;

	// Cached for optimization
    Transform myTransform;

    void Awake() { myTransform = transform; }

    /// <summary>
    /// Placing the widget in Start puts it in the anchored position before its first frame.
    /// </summary>
    void Start () { Update(); }

    void Update ()
    {
        // Without a camera the widget keeps its current position. Only screen x and y are changed;
        // the depth from the camera is kept.
        if (uiCamera != null)
        {
			//We need to kind of replicate NGUIMath.ScreenToParentPos here
			Rect pr = uiCamera.pixelRect;
			Vector3 pos = Vector3.zero;
			
			// Left/right positioning
            pos.x = pr.xMin + (xOffset * pr.height);
            // Both offsets are scaled by the view height, so 0.1 on a 1080-pixel-tall view moves
            // 108 pixels on either axis.
            pos.y = pr.yMin + (yOffset * pr.height);

            // Center, Top and Bottom add half the width; the right-hand sides add the full width.
            if (side == Side.Center || side == Side.Top || side == Side.Bottom)
                pos.x += pr.width * 0.5f;
            else if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
                pos.x += pr.width;
				
			//Up/Down positioning
            if (side == Side.Center || side == Side.Left || side == Side.Right)
                pos.y += pr.height * 0.5f;
            else if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight)
                pos.y += pr.height;
			
			//We want to set the z-position later, but we need to get the screen position set to the main camera,
			//so set tz to the current position's z for now.
            pos.z = uiCamera.WorldToScreenPoint(myTransform.position).z;
			//Set the position to the new screen position using the main camera.
            pos = uiCamera.ScreenToWorldPoint(pos);
			
			//Set the position if it's different.
			if (myTransform.position != pos) myTransform.position = pos;
        }        
    }
}
