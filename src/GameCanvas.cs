/*
 * Drives the in-game HUD from GameMenuController's reactive properties. The control mode decides
 * whether the inventory and pause buttons and the interface panel are shown and clickable, and the
 * subtitle text toggles the subtitle panel and the skip button.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using SylaVio;


public class GameCanvas : MonoBehaviour
{
    public Button inventoryButton, pauseButton;
    public GameObject gameInterfaceGO, subtitleGO, skipButtonGO;
    public Text subtitleLabel;

    private GameMenuController controller;

    private void Awake()
    {
        controller = GetComponent<GameMenuController>();
    }

    /// <summary>
    /// Subscribing in Start relies on the controller having created its properties in its Awake;
    /// each subscription also runs at once with the current value.
    /// </summary>
    private void Start()
    {
        controller.controlProperty.Subscribe(value =>
        {
            switch(value)
            {
                // Mute keeps the buttons visible but unclickable, while Inventory hides them and
                // the panel entirely.
                case ControlTypes.Mute:
                    inventoryButton.interactable = false;
                    pauseButton.interactable = false;

                    inventoryButton.gameObject.SetActive(true);
                    pauseButton.gameObject.SetActive(true);

                    gameInterfaceGO.SetActive(true);
                    break;
                case ControlTypes.Inventory:
                    inventoryButton.interactable = true;
                    pauseButton.interactable = true;

                    inventoryButton.gameObject.SetActive(false);
                    pauseButton.gameObject.SetActive(false);

                    gameInterfaceGO.SetActive(false);
                    break;
                default:
                    inventoryButton.interactable = true;
                    pauseButton.interactable = true;

                    inventoryButton.gameObject.SetActive(true);
                    pauseButton.gameObject.SetActive(true);

                    gameInterfaceGO.SetActive(true);
                    break;
            }
        });

        controller.subtitleProperty.Subscribe(v =>
        {
            // The skip button follows only whether text exists, so it stays visible even when
            // subtitles are turned off in settings.
            skipButtonGO.SetActive(v.Length > 0);
            if(v.Length == 0 || !controller.IsSubtitleEnabled())
            {
                subtitleGO.SetActive(false);
                return;
            }

            if (!subtitleGO.activeSelf)
                subtitleGO.SetActive(true);
            subtitleLabel.text = v;
        });
    }
}
