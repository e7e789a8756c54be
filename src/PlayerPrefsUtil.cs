/*
 * Thin wrapper over Unity PlayerPrefs in which every setter calls PlayerPrefs.Save at once, so
 * each write is flushed before returning. Doubles and bools have no native PlayerPrefs type, so
 * they are stored as strings and parsed back by their getters.
 */
using System;
using UnityEngine;

public class PlayerPrefsUtil {
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public static void SetDouble(string key, double value)
    {
        PlayerPrefs.SetString(key, value + "");
        PlayerPrefs.Save();
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetString(key, value + "");
        PlayerPrefs.Save();
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static double GetDouble(string key)
    {
        try
        {
            // A key that was never set, or text that doesn't parse, yields 0 rather than an
            // exception.
            return Double.Parse(PlayerPrefs.GetString(key));
        }
        catch (FormatException)
        {
            return 0;
        }
    }

    public static bool GetBool(string key)
    {
        try
        {
            // Parsing ignores case and matches the "True" or "False" text that SetBool writes; a
            // missing or unparsable value yields false.
            return Boolean.Parse(PlayerPrefs.GetString(key));
        }
        catch (FormatException)
        {
            return false;
        }
    }
}
