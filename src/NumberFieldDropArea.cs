/*
 * Drop area that keeps a running sum of the values of the number fields it holds, adding on
 * ObjectAdded, subtracting on ObjectRemoved and reporting each change to MoneyGame; Reset zeroes
 * the sum after the base reset.
 */
using UnityEngine;

public class NumberFieldDropArea : DraggableObjectDropArea 
{
	int m_TotalContainedValue;

	public bool HasDraggableElement
	{
		get
		{
			return m_ContainedObjects.Count != 0;
		}

	}

	public int TotalContainedValue
	{
		get
		{
			return m_TotalContainedValue;
		}
	}

	protected override void ObjectAdded(DraggableObject p_DraggableObject)
	{
		// Every object dropped here must be a DraggableNumberField, or this cast throws.
		m_TotalContainedValue += ((DraggableNumberField)p_DraggableObject).Value;
		MoneyGame.Instance.NumberFieldDropAreaContentChanged();
	}

	protected override void ObjectRemoved(DraggableObject p_DraggableObject)
	{
		m_TotalContainedValue -= ((DraggableNumberField)p_DraggableObject).Value;
		MoneyGame.Instance.NumberFieldDropAreaContentChanged();
	}

	public override void Reset()
	{
		base.Reset();
		m_TotalContainedValue = 0;
	}
}
