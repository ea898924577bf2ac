/*
 * Holds game-wide static flags and the component that loads GameSettings. Config loads
 * GameSettings in Awake and wipes stored settings and the saved game when the stored build number
 * differs from its own. It then hands that one GameSettings instance to callers, which write it
 * back through SaveSettings.
 */
using UnityEngine;
public static class GamePersistence
{
    public static bool IsGameRestarting = false;
    public static bool VideAdLoadingFailed = false;
    public static bool FirstStart = true;
    public static bool SubtitleEnable = true;
    public static bool MusicEnable = true;
    public static bool VoiceEnable = true;
    public static int BuildVersion = 8;
}

public class Config : MonoBehaviour
{
    private GameSettings gameSettings;
    /// <summary>
    /// Compared with the build number stored in settings; changing it makes Awake discard settings
    /// and saves written under another number.
    /// </summary>
    private int BuildVersion = 9;
    void Awake()
    {
        gameSettings = SaveLoad.LoadGameSettings();
        // Example: stored 8, current 9 and a save exists, so both are deleted and settings are
        // loaded again; with no save, mismatched settings are kept.
        if (gameSettings.BuildVersion != BuildVersion && SaveLoad.HasSavedGame())
        {
            print("Saved version: " + gameSettings.BuildVersion + " current: " + BuildVersion);
            SaveLoad.DeleteGameSettings();
            SaveLoad.DeleteSavedGame();
            gameSettings = SaveLoad.LoadGameSettings();
        }

        if (SaveLoad.HasSavedGame())
            gameSettings.FirstStart = false;
    }

    public GameSettings GetGameSettings()
    {
        return gameSettings;
    }

    public bool HasSaveData()
    {
        return SaveLoad.HasSavedGame();
    }

    public void ClearSavedData()
    {
        if (SaveLoad.HasSavedGame())
            SaveLoad.DeleteSavedGame();
    }

    public void SaveSettings()
    {
        SaveLoad.SaveGameSettings(gameSettings);
    }
}

public struct Levels
{
    public static int LevelRovd = 0;
    public static int LevelDvor = 1;
    public static int LevelComics =2;
}
