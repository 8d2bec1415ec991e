/*
 * Turns left-button presses that are not over an NGUI widget into OnClick calls on IClickable
 * components hit by a 2D point raycast on rayLayer. A press that hits consumes its release. A
 * press that misses lets the release raycast again, so releasing over a clickable still clicks.
 */
using UnityEngine;

public class ClickEventDispatcher : MonoBehaviour
{
	public LayerMask rayLayer;
	
	private bool doProcessMouseUp;
	
	private void Update()
	{
		if(UICamera.hoveredObject == null)
		{
			bool doRaycast = false;
			bool isMouseDown = false;
			
			if(Input.GetMouseButtonDown(0))
			{
				doRaycast = true;
				isMouseDown = true;
				doProcessMouseUp = true;
			}
			else if(Input.GetMouseButtonUp(0) && doProcessMouseUp == true)
			{
				doRaycast = true;
			}
			
			if(doRaycast == true)
			{
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.PositiveInfinity, rayLayer);
				if(hit.collider != null)
				{
					IClickable clickable = (IClickable)hit.transform.GetComponent(typeof(IClickable));
					if(clickable != null)
						clickable.OnClick();
					
					if(isMouseDown == true)
						doProcessMouseUp = false;
				}
			}
		}
	}
}
