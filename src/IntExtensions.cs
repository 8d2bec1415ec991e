/*
 * Values below 10 get a "0" prefix, so 7 becomes "07".
 */
using UnityEngine;

public static class IntExtensions 
{
	public static string AddLeadingZero(this int p_Value)
	{
		if(p_Value < 10)
		{
			return "0" + p_Value;
		}
		return p_Value.ToString();
	}
}
