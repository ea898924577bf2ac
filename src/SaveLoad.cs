/*
 * Keeps game settings and a single saved game as JSON strings in PlayerPrefs under two fixed keys.
 */
using UnityEngine;
using Newtonsoft.Json;

public static class SaveLoad
{
    private const string SettingsKey = "GameSettings";
    private const string SavedGameKey = "SavedGame";

    /// <summary>
    /// With no stored key this returns fresh defaults, so FirstStart is true and every option is
    /// on.
    /// </summary>
    public static GameSettings LoadGameSettings()
    {
        if (!PlayerPrefs.HasKey(SettingsKey))
            return new GameSettings();
        return JsonConvert.DeserializeObject<GameSettings>(PlayerPrefs.GetString(SettingsKey));
    }

    public static void SaveGameSettings(GameSettings settings)
    {
        PlayerPrefs.SetString(SettingsKey, JsonConvert.SerializeObject(settings));
        // Save writes PlayerPrefs to disk now rather than at quit, which the two delete methods do
        // not do.
        PlayerPrefs.Save();
    }

    public static void DeleteGameSettings()
    {
        PlayerPrefs.DeleteKey(SettingsKey);
    }

    public static bool HasSavedGame()
    {
        return PlayerPrefs.HasKey(SavedGameKey);
    }

    public static void DeleteSavedGame()
    {
        PlayerPrefs.DeleteKey(SavedGameKey);
    }

    public static void SaveGame(object game)
    {
        PlayerPrefs.SetString(SavedGameKey, JsonConvert.SerializeObject(game));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Check HasSavedGame before calling this.
    /// </summary>
    public static T LoadGame<T>()
    {
        return JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(SavedGameKey));
    }
}
