using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Needs a collider because the trigger events below drive snapping.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class DraggableObject : MonoBehaviour 
{
	protected DraggableObjectDropArea m_CurrentDropArea;
	protected List<DraggableObjectDropArea> m_TouchedDropAreas = new List<DraggableObjectDropArea>();
	protected bool m_draggingThis = false;
	protected bool m_locked = false;
	protected Vector3 m_screenPoint;
	protected Vector3 m_offset;
	protected Vector3 m_originalPosition;
	protected Vector3 m_LastValidPosition;
	protected Vector3 m_targetPosition;

	[SerializeField]
	protected SnapBackType m_SnapBackType;

	protected void Awake()
	{
		//colliders will be triggers, so that OnTriggerEnter and OnTriggerExit work.
		collider.isTrigger = true;

		// The starting local position is kept as the target for SnapToOriginalPosition.
		m_originalPosition = transform.localPosition;
	}

	protected void Update()
	{
		if(m_draggingThis)
		{
			//Follow mouse position if dragging is toggled.
			Vector3 l_MouseScreenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z);

			// Uses the depth stored at press time, so the object stays in its plane while
			// following the pointer.
			Vector3 l_WorldPosition = UICamera.mainCamera.ScreenToWorldPoint(l_MouseScreenPosition) + m_offset;

			transform.position = l_WorldPosition;
		}
	}

	/// <summary>
	/// Sets the flag for draggin start, if this object is not locked.
	/// Also calculates at what position this object was clicked, so that we can drag from that position.
	/// </summary>
	public void OnPressed()
	{
		if(!m_locked)
		{
			//turn dragging on
			m_draggingThis = true;
			m_screenPoint = UICamera.mainCamera.WorldToScreenPoint(gameObject.transform.position);

			//Store mouse click position relative to this object, so that dragging can start from that relative position.
			m_offset = gameObject.transform.position - UICamera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z));

			//Handle drag out from snap field.
			if(m_CurrentDropArea != null)
			{
				// Leaving an area on press removes this object's value from that area before any
				// new drop.
				m_CurrentDropArea.UnSnap(this);
				m_CurrentDropArea = null;
			}
		}
	}

	/// <summary>
	/// Raises the released event.
	/// 
	/// Turns dragging off and tries to snap to any touched
	/// drop areas. If inside a drop areas snapBackZone, snap back, if there are no drop areas touched
	/// snap back to original position.
	/// </summary>
	public void OnReleased()
	{
		if(m_draggingThis)
		{
			m_draggingThis = false;

			if(m_TouchedDropAreas.Count > 0)
			{
				//if snap didnt work, snapback (if SnapBackZone)
				SnapToTargetField(m_TouchedDropAreas[m_TouchedDropAreas.Count -1]);
			}
			else
			{
				SnapBack();
			}
		}
	}

	protected void OnTriggerEnter(Collider p_Other)
	{
		DraggableObjectDropArea l_DropArea = p_Other.GetComponent<DraggableObjectDropArea>();

		if(l_DropArea != null && !m_TouchedDropAreas.Contains(l_DropArea))
		{
			m_TouchedDropAreas.Add(l_DropArea);
			// A released object that drifts into an area with no current slot is snapped there
			// too.
			if(!m_draggingThis && m_CurrentDropArea == null)
			{
				//Force snap when dragging has stopped and we touch a drop area.
				SnapToTargetField(l_DropArea);
			}
		}
	}

	protected void OnTriggerExit(Collider p_Other)
	{
		DraggableObjectDropArea l_DropArea = p_Other.GetComponent<DraggableObjectDropArea>();

		if(l_DropArea != null && m_TouchedDropAreas.Contains(l_DropArea))
		{
			m_TouchedDropAreas.Remove(l_DropArea);
		}
	}

	protected virtual bool SnapToTargetField(DraggableObjectDropArea p_DropArea)
	{
		bool l_WasSnapSuccessful = p_DropArea.TryToSnap(this);

		if(!l_WasSnapSuccessful)
		{
			SnapBack();
		}
		else
		{
			m_CurrentDropArea = p_DropArea;
			// Updated only after a successful snap, so SnapToLastValidPosition returns to the last
			// accepted area. Before any snap, it is the zero vector.
			m_LastValidPosition = transform.localPosition;
		}
		return l_WasSnapSuccessful;
	}

	public virtual void SnapBack()
	{
		switch(m_SnapBackType)
		{
		case SnapBackType.SnapToOriginalPosition:
			transform.localPosition = m_originalPosition;
			break;
		case SnapBackType.SnapToLastValidPosition:
			transform.localPosition = m_LastValidPosition;
			break;
		}
	}

	public void SetLockState(bool p_State)
	{
		m_locked = p_State;
	}
}
