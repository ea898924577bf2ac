/*
 * Persistent singleton that boots the app: it keeps the screen awake, creates the scene manager
 * and loads the initial scene, then sets up ads, social login, push notifications and analytics.
 * It also acts as the single ad listener and relays each ad event to one replaceable proxy
 * listener on Unity's main thread. Other scripts get the scene manager, ad and analytics objects
 * from it.
 */
using UnityEngine.Events;
using UnityEngine;
using System;
using UniRx;

namespace SylaVio
{
    public class Common: FRSingleton<Common>, ICommon, AdCommercialListener, SceneListener
    {
        public string initSceneName;
        public GameObject loader, blackLoader, exitGO;
        public GAGameAnalyticHandler googleAnalyticHandler;
        public UnityGameAnalyticHandler unityAnalyticHandler;

        /// <summary>
        /// Chooses which loader overlay is used, and it only becomes false through SetFirstStart.
        /// </summary>
        private bool firstStart = true;
        private string appKey = "APPODEAL_APP_KEY_PLACEHOLDER";
        private AdCommercialImpl adCommercial;
        private FRSceneManager sceneManager;
        private AdCommercialListener proxyCommercialListener;
        private GameAnalytics analytic;
        private void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            sceneManager = new FRSceneManager(this);

            sceneManager.loadingProperty.Subscribe(value =>
            {
                // The first load shows loader; later loads show blackLoader and hide loader if it
                // is still up.
                if (firstStart)
                    loader.SetActive(value);
                else
                {
                    blackLoader.SetActive(value);
                    if (loader.activeSelf)
                        loader.SetActive(false);
                }
            });

            // The loading subscription is made first so that the overlay reacts to this initial
            // load.
            sceneManager.LoadScene(initSceneName, false);

            // Each SDK setup is wrapped separately so that one failing does not stop the rest.
            // adCommercial is assigned before Init, so GetAdCommercial still returns it if Init
            // throws; if a handler constructor throws, it stays null.
            try
            {
                AdCommercialHandler nonSkippableHandler = new AppodealNonSkipCommercialHandler(appKey, this);
                AdCommercialHandler skippableHandler = new AppodealSkipCommercialHandler(appKey, this);

                adCommercial = new AdCommercialImpl();
                adCommercial.AddHandler(AdCommercialType.NonSkippable, nonSkippableHandler);
                adCommercial.AddHandler(AdCommercialType.Skippable, skippableHandler);
                adCommercial.Init();
            }
            catch(Exception e)
            {
                Debug.Log("AdCommercial: " + e.Message);
            }

            try
            {
                SocialManager.Instance.Init();
            }
            catch (Exception e)
            {
                Debug.Log("SocialManager: " + e.Message);
            }

            // Sets debug-level logging with no on-screen alerts and routes opened notifications to
            // HandleNotificationOpened.
            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.DEBUG, OneSignal.LOG_LEVEL.NONE);
            OneSignal.StartInit("ONESIGNAL_APP_ID_PLACEHOLDER", "GOOGLE_PROJECT_NUMBER_PLACEHOLDER")
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();

            analytic = new GameAnalyticsImpl();

            analytic.AddHandler(googleAnalyticHandler);
            analytic.AddHandler(unityAnalyticHandler);
        }

        static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }

        public void OnAdCommercialLoaded()
        {
            if (proxyCommercialListener == null) return;
            // Posting to MainThreadDispatcher moves the listener call onto Unity's main thread,
            // where scene objects can be used.
            MainThreadDispatcher.Post(_ =>
            {
                proxyCommercialListener.OnAdCommercialLoaded();
            }, null);
        }

        public void OnAdCommercialFailedToLoad()
        {
            if (proxyCommercialListener == null) return;
            MainThreadDispatcher.Post(_ => {
                proxyCommercialListener.OnAdCommercialFailedToLoad();
            }, null);
        }

        public void OnAdCommercialShown()
        {
            if (proxyCommercialListener == null) return;
            MainThreadDispatcher.Post(_ => {
                proxyCommercialListener.OnAdCommercialShown();
            }, null);
        }

        public void OnAdCommercialClosed()
        {
            if (proxyCommercialListener == null) return;
            MainThreadDispatcher.Post(_ => {
                proxyCommercialListener.OnAdCommercialClosed();
            }, null);
        }

        public void OnAdCommercialFinished()
        {
            if (proxyCommercialListener == null) return;
            MainThreadDispatcher.Post(_ => {
                proxyCommercialListener.OnAdCommercialFinished();
            }, null);
        }

        /// <summary>
        /// Only one listener is held: each call replaces the previous one, and a null listener
        /// makes the relays do nothing.
        /// </summary>
        public void SetCommercialListener(AdCommercialListener listener)
        {
            proxyCommercialListener = listener;
        }

        public FRSceneManager GetSceneManager()
        {
            return sceneManager;
        }

        public AdCommercial GetAdCommercial()
        {
            return adCommercial;
        }

        public GameAnalytics GetGameAnalytics()
        {
            return analytic;
        }

        public void OnSceneWasLoaded(string sceneName)
        {
            // Reports each loaded scene name as a screen view to the analytics object.
            analytic.LogScreen(sceneName);
        }

        public void OnSceneWasUnloaded(string sceneName)
        {

        }

        public bool IsFirstStart()
        {
            return firstStart;
        }

        public void SetFirstStart()
        {
            firstStart = false;
        }

        public void ShowExitCanvas()
        {
            exitGO.SetActive(true);
        }

        public void HideExitCanvas()
        {
            exitGO.SetActive(false);
        }

        public void ExitGame()
        {
            Application.Quit();
        }
    }
}
