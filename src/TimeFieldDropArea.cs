/*
 * Counts tiles placed on an hour or minute target and tells ClockGame after every add or removal.
 */
using UnityEngine;

public class TimeFieldDropArea : DraggableObjectDropArea
{
	private int m_DraggableElements;

	public bool HasDraggableElement
	{
		get
		{
			return m_DraggableElements != 0;
		}
	}

	protected override void ObjectAdded(DraggableObject p_DraggableObject)
	{
		m_DraggableElements++;
		ClockGame.Instance.DraggableFieldTargetsChanged();
	}

	protected override void ObjectRemoved(DraggableObject p_DraggableObject)
	{
		// Clamped at zero, so a removal after Reset cannot make the count negative.
		m_DraggableElements = Mathf.Max(m_DraggableElements - 1, 0);
		ClockGame.Instance.DraggableFieldTargetsChanged();
	}

	public void Reset()
	{
		// Unlike add and remove, this does not notify ClockGame.
		m_DraggableElements = 0;
	}
}
