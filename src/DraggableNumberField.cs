/*
 * Draggable tile holding an integer that shows it with a suffix, for example 5 with "min" shows "5
 * min".
 */
using UnityEngine;

public class DraggableNumberField : DraggableObject
{
	public UILabel Label;

	private int m_Value;

	public int Value
	{
		get
		{
			return m_Value;
		}
	}

	public void SetValue(int p_Value, string p_PostFix)
	{
		m_Value = p_Value;
		// Falls back to the first child UILabel; if none exists the value is still stored but no
		// text is set.
		if (Label == null)
		{
			Label = GetComponentInChildren<UILabel>();
			if (Label == null)
			{
				Debug.LogError("Unable to find UILabel component from DraggableNumberField transform hierarchy");
				return;
			}
		}
		Label.text = p_Value + " " + p_PostFix;
	}
}
