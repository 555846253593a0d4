/*
 * Forwards each call unchanged to Unity's PlayerPrefs, giving the rest of the game one static
 * entry point for key-value persistence.
 */
using UnityEngine;

public static class SaveSystemUtil
{
    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    public static int GetInt(string key)
    {
        // A missing key returns PlayerPrefs' default of 0.
        return PlayerPrefs.GetInt(key);
    }

    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        // Flushes pending PlayerPrefs writes to disk; without it Unity writes them on application
        // quit.
        PlayerPrefs.Save();
    }
}
