/*
 * Shuffles a list in place and picks a random element, using separate random sources for each.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ListExtensions
{
	public static void Shuffle<T>(this IList<T> list)  
	{  
		System.Random rng = new System.Random();
		int n = list.Count;  
		while (n > 1) 
		{  
			n--;  
			// k ranges from 0 to n inclusive, so position n may keep its own value.
			int k = rng.Next(n + 1);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}

    public static T GetRandomElement<T>(this IList<T> list)
    {
        if(list != null && list.Count > 0)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return default(T);
    }
}
