using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs as 1 or 0.
/// </summary>
public static class boolPrefs
{
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }
}
