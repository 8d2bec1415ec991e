// Stand-in for the PlayerPrefsX script: arrays kept in PlayerPrefs strings.
using System;
using System.Text.Json;
using UnityEngine;

// Each array is one PlayerPrefs string holding JSON (ints [1,2], strings ["a"], colours [[r,g,b,a], ...]);
// a missing or unreadable key gives an empty array.
public static class PlayerPrefsX
{
    static T[] Get<T>(string key)
    {
        try { return JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key, "[]")) ?? new T[0]; }
        catch (JsonException) { return new T[0]; }
    }

    public static int[] GetIntArray(string key) => Get<int>(key);
    public static string[] GetStringArray(string key) => Get<string>(key);
    public static Color[] GetColorArray(string key) =>
        Array.ConvertAll(Get<float[]>(key), c => c != null && c.Length >= 3 ? new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f) : Color.white);

    static bool Set<T>(string key, T[] values) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(values)); return true; }

    public static bool SetIntArray(string key, int[] intArray) => Set(key, intArray);
    public static bool SetStringArray(string key, string[] stringArray) => Set(key, stringArray);
    public static bool SetColorArray(string key, Color[] colorArray) => Set(key, Array.ConvertAll(colorArray, c => new[] { c.r, c.g, c.b, c.a }));
}
