using System;
using System.Collections.Generic;

/// <summary>
/// Keyed Easy Save access for save data: a load leaves the value as it is when the key does not
/// exist; enums are stored by name.
/// </summary>
public static class ES2Helper
{
	public static void LoadElement<T>(ref T p_value, string p_key)
	{
		if (ES2.Exists(p_key))
			p_value = ES2.Load<T>(p_key);
	}

	public static void LoadElementEnum<T>(ref T p_value, string p_key) where T : struct
	{
		if (ES2.Exists(p_key))
			p_value = (T)Enum.Parse(typeof(T), ES2.Load<string>(p_key));
	}

	public static void LoadElementsArray<T>(ref T[] p_value, string p_key)
	{
		if (ES2.Exists(p_key))
			p_value = ES2.LoadArray<T>(p_key);
	}

	public static void LoadElementsList<T>(ref List<T> p_value, string p_key)
	{
		if (ES2.Exists(p_key))
			p_value = ES2.LoadList<T>(p_key);
	}

	public static void LoadElementsDictionary<TKey, TValue>(ref Dictionary<TKey, TValue> p_value, string p_key)
	{
		if (ES2.Exists(p_key))
			p_value = ES2.LoadDictionary<TKey, TValue>(p_key);
	}

	public static void SaveElement<T>(T p_value, string p_key)
	{
		ES2.Save(p_value, p_key);
	}

	public static void SaveElementEnum<T>(T p_value, string p_key) where T : struct
	{
		ES2.Save(p_value.ToString(), p_key);
	}

	public static void SaveElementsArray<T>(T[] p_value, string p_key)
	{
		ES2.Save(p_value, p_key);
	}

	public static void SaveElementsList<T>(List<T> p_value, string p_key)
	{
		ES2.Save(p_value, p_key);
	}
}
