/*
 * Starts a session by first showing a non-skippable ad and then launching
 * GameplayManager.StartGame. It registers itself with Common as the ad listener. Any ending
 * callback triggers the start: a load failure, a finish, or a close after a load.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using SylaVio;

namespace SylaVio.Beardy.Adventure
{
    public class GameInitial : MonoBehaviour, AdCommercialListener
    {
        private Config config;
        private GameSettings settings;
        private AdCommercial adCommercial;
        private GameplayManager gameplayManager;
        private bool initialized, adCommercialVideoLoaded;

        void Start()
        {
            gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
            config = GameObject.Find("config").GetComponent<Config>();
            settings = config.GetGameSettings();

            adCommercial = Common.Instance.GetAdCommercial();
            Common.Instance.SetCommercialListener(this);
            // The coroutine runs on the dispatcher rather than on this component, and the 0.2 s
            // wait comes before the ad is requested.
            MainThreadDispatcher.StartCoroutine(PlayCommercial());
        }

        IEnumerator PlayCommercial()
        {
            yield return new WaitForSeconds(0.2f);
            adCommercial.Show(AdCommercialType.NonSkippable);
            yield return null;
        }

        public void OnAdCommercialLoaded()
        {
            adCommercialVideoLoaded = true;
        }

        public void OnAdCommercialFailedToLoad()
        {
            PlayGame();
        }

        public void OnAdCommercialShown()
        {

        }

        public void OnAdCommercialClosed()
        {
            if (adCommercialVideoLoaded)
                PlayGame();
        }

        public void OnAdCommercialFinished()
        {
            PlayGame();
        }

        void PlayGame()
        {
            // Finished and Closed can both arrive for one ad, so the flag keeps StartGame from
            // running twice.
            if (initialized) return;
            initialized = true;
            StartCoroutine(gameplayManager.StartGame());
        }

    }
}
