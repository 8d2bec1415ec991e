/*
 * Turns a clock hand to follow the mouse while it is pressed and not locked, and records each
 * frame's signed change in z rotation. On release, an unlocked hand asks Clock to snap the hands
 * to the nearest position.
 */
using UnityEngine;

public class DraggableClockHand : MonoBehaviour
{
	private bool m_IsBeingDragged;

	private Vector3 m_LastFrameRotation;

	private bool m_locked;

	public bool IsBeingDragged
	{
		get
		{
			return m_IsBeingDragged;
		}
	}

	public Vector3 LastFrameRotation
	{
		get
		{
			return m_LastFrameRotation;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 previousEulerAngles = base.transform.rotation.eulerAngles;
		Vector3 direction = UICamera.mainCamera.transform.TransformDirection(Vector3.forward);
		// The plane faces the UI camera and passes through the hand's pivot, so the ray hit is a
		// point in the clock's plane.
		Plane plane = new Plane(-direction, base.transform.position);
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		float enter = 0f;
		if (Input.GetMouseButton(0) && m_IsBeingDragged && !m_locked && plane.Raycast(ray, out enter))
		{
			Vector3 point = ray.GetPoint(enter);
			Vector3 handDirection = point - base.transform.position;
			// Pointing the hand's up axis at the cursor turns the hand toward it.
			base.transform.up = handDirection;
			m_LastFrameRotation = base.transform.rotation.eulerAngles - previousEulerAngles;
			m_LastFrameRotation.x = (m_LastFrameRotation.y = 0f);
			// Wraps the delta into -180 to 180: going from 350 to 10 degrees gives -340, corrected
			// to +20.
			if (m_LastFrameRotation.z > 180f)
			{
				m_LastFrameRotation.z -= 360f;
			}
			if (m_LastFrameRotation.z < -180f)
			{
				m_LastFrameRotation.z += 360f;
			}
		}
		else
		{
			// Zero whenever the hand is not moved by a drag this frame.
			m_LastFrameRotation = Vector3.zero;
		}
	}

	public void OnPressed()
	{
		m_IsBeingDragged = true;
	}

	public void OnReleased()
	{
		m_IsBeingDragged = false;
		if (!m_locked)
		{
			Clock.Instance.SnapHandsToNearest();
		}
	}

	public void Lock()
	{
		m_locked = true;
	}

	public void Unlock()
	{
		m_locked = false;
	}
}
