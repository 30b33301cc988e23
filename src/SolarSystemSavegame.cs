/*
 * Keeps one design string in PlayerPrefs under a fixed key, and Load returns empty when nothing is
 * stored.
 */
using UnityEngine;

public static class SolarSystemSavegame
{
    const string SAVEGAME_KEY = "design";

    public static string Load()
    {
        return PlayerPrefs.GetString(SAVEGAME_KEY, string.Empty);
    }

    public static void Clear()
    {
        PlayerPrefs.SetString(SAVEGAME_KEY, string.Empty);
    }

    public static void Save(string design)
    {
        PlayerPrefs.SetString(SAVEGAME_KEY, design);
        // Writes to disk right away, which Clear does not do.
        PlayerPrefs.Save();
    }
}
