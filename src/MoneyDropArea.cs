/*
 * Keeps a running total of the Money pieces dropped on the area and shows it on a label, adding on
 * drop and subtracting on removal.
 */
using UnityEngine;

public class MoneyDropArea : DraggableObjectDropArea
{
	private int m_TotalMoney;

	[SerializeField]
	private UILabel m_ValueLabel;

	protected override void ObjectAdded(DraggableObject p_DraggableObject)
	{
		// Every object reaching this area must be Money; dropping 5 and 10 and then removing the 5
		// shows 10.
		m_TotalMoney += ((Money)p_DraggableObject).Value;
		UpdateValueLabel();
	}

	protected override void ObjectRemoved(DraggableObject p_DraggableObject)
	{
		m_TotalMoney -= ((Money)p_DraggableObject).Value;
		UpdateValueLabel();
	}

	public void Reset()
	{
		// Clears the total without touching any pieces still in the area.
		m_TotalMoney = 0;
		UpdateValueLabel();
	}

	private void UpdateValueLabel()
	{
		m_ValueLabel.text = m_TotalMoney.ToString();
	}
}
