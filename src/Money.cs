/*
 * Serializable records for banknotes and coins, plus a draggable money piece whose integer value
 * is written to its label.
 */
using System;
using UnityEngine;

[Serializable]
public class BankNote
{
	public int Value;

	public string SpriteName;
}
[Serializable]
public class Coin
{
	public int Value;

	public string SpriteName;

	public Vector2 SpriteDimensions;
}

public class Money : DraggableObject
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

	public void SetValue(int p_Value)
	{
		m_Value = p_Value;
		Label.text = p_Value.ToString();
	}
}
