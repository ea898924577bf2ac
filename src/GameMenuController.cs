/*
 * Bridges gameplay and the HUD by exposing control mode and subtitle text as reactive properties
 * that GameCanvas observes. It reads the subtitle preference from Config's shared settings and
 * forwards pause and inventory clicks to GameplayManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

public class GameMenuController : MonoBehaviour
{
    private Config config;
    private GameSettings settings;
    private SylaVio.FRSceneManager sceneManager;
    private GameplayManager gameplayManager;

    public ReactiveProperty<ControlTypes> controlProperty { get; private set; }

    public ReactiveProperty<string> subtitleProperty { get; private set; }
    void Awake()
    {
        config = GameObject.Find("config").GetComponent<Config>();
        sceneManager = SylaVio.Common.Instance.GetSceneManager();
        settings = config.GetGameSettings();

        subtitleProperty = new ReactiveProperty<string>(string.Empty);
        // The initial mode comes from GameplayManager, so an object named GameplayManager must
        // already exist when this Awake runs.
        controlProperty = new ReactiveProperty<ControlTypes>(GetGameManager().currentControl);
    }

    public void SetControlType(ControlTypes value)
    {
        controlProperty.Value = value;
    }

    public bool IsSubtitleEnabled()
    {
        return settings.SubtitleEnable;
    }

    public void SetSubtitle(string value)
    {
        subtitleProperty.Value = value;
    }

    /// <summary>
    /// Finds the manager by object name on first use and caches it for later calls.
    /// </summary>
    public GameplayManager GetGameManager()
    {
        if (gameplayManager == null)
        {
            gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
        }
        return gameplayManager;
    }

    public void PauseClickHandler()
    {
        // Progress is saved before the menu scene loads.
        GetGameManager().Save();
        sceneManager.LoadScene("MenuScene", true);
    }

    public void InventoryClickHandler()
    {
        GetGameManager().ShowInventory();
    }
}
