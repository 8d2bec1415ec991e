/*
 * Tests whether a float lies inside an inclusive band around a target; for example, 4.5 is within
 * 5 plus or minus 0.5.
 */
using UnityEngine;

public static class FloatExtensions
{
	public static bool BetweenBuffer(this float p_Value, float p_CompareValue, float p_AllowedBuffer)
	{
		if(p_Value < (p_CompareValue-p_AllowedBuffer))
		{
			return false;
		}
		else if(p_Value > (p_CompareValue+p_AllowedBuffer))
		{
			return false;
		}
		return true;
	}
}
