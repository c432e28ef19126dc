// Stand-in for PlayerPrefsX (a community helper script that stores bools and arrays in Unity's PlayerPrefs): each
// value is kept under its own key in PlayerPrefs, so DeleteKey/HasKey work on it and it is saved with the rest.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    // Bool arrays are a string of '0'/'1'; a missing key reads as an empty array.
    public static void SetBoolArray(string key, bool[] boolArray)
    {
        var chars = new char[boolArray.Length];
        for (int i = 0; i < chars.Length; i++) chars[i] = boolArray[i] ? '1' : '0';
        PlayerPrefs.SetString(key, new string(chars));
    }

    public static bool[] GetBoolArray(string key)
    {
        string s = PlayerPrefs.GetString(key);
        var result = new bool[s.Length];
        for (int i = 0; i < s.Length; i++) result[i] = s[i] == '1';
        return result;
    }

    // Float arrays are invariant-culture numbers joined by '|'; a missing key reads as an empty array.
    public static void SetFloatArray(string key, float[] floatArray)
    {
        var parts = new string[floatArray.Length];
        for (int i = 0; i < parts.Length; i++) parts[i] = floatArray[i].ToString("R", CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(key, string.Join("|", parts));
    }

    public static float[] GetFloatArray(string key)
    {
        string s = PlayerPrefs.GetString(key);
        if (s.Length == 0) return new float[0];
        return Array.ConvertAll(s.Split('|'), p => float.Parse(p, CultureInfo.InvariantCulture));
    }
}
