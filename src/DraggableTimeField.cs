/*
 * Draggable hour or minute tile whose value shows as two digits, for example 5 as "05". When it
 * snaps into a drop area it reports its value to ClockGame as the answer's minutes or hours.
 */
using UnityEngine;

public class DraggableTimeField : DraggableObject
{
	public UILabel Label;

	public DraggableTimeFieldType FieldType;

	private int m_time;

	public int Time
	{
		get
		{
			return m_time;
		}
	}

	public void SetTime(int p_time)
	{
		m_time = p_time;
		Label.text = p_time.ToString("D2");
	}

	protected override bool SnapToTargetField(DraggableObjectDropArea p_DropArea)
	{
		bool snapped = base.SnapToTargetField(p_DropArea);
		// Only a successful snap sets the answer, and a field of any other type reports nothing.
		if (snapped)
		{
			if (FieldType == DraggableTimeFieldType.Minutes)
			{
				ClockGame.Instance.SetAnswerMinutes(m_time);
			}
			else if (FieldType == DraggableTimeFieldType.Hours)
			{
				ClockGame.Instance.SetAnswerHours(m_time);
			}
		}
		return snapped;
	}

	public void SetLockState(bool p_State)
	{
		// m_locked is inherited from DraggableObject.
		m_locked = p_State;
	}
}
