/*
 * Drives the main menu scene. Awake gathers the config, settings and shared services and turns the
 * currentMenuItem field into an observable. Start then starts music, ambient sound and randomly
 * timed effect sounds, registers the controller with every GameMenuItem, and shows only the
 * MenuDialogItem whose type matches the selection. Menu clicks go through OnMenuItemClick into
 * SetMenuItem, which changes currentMenuItem and so changes the visible dialog at the next
 * per-frame check. Video loader callbacks set loadingProperty and fill videoContainer with
 * presenters. PlayVideoItem resolves a video path, plays it full screen and may show an ad
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    /// <summary>
    /// Menu screen controller. It acts as the video list's item delegate and as the video loader's
    /// listener, and as the listener of the menu's GameMenuItems.
    /// </summary>
    public class MenuController : MonoBehaviour, VideoItemDelegate,VideoLoaderListener, MenuClickListener
    
    {
        public BSoundManager    soundManager;
        private Config          config;
        private GameSettings    settings;
        private FRSceneManager  sceneManager;
        private GameAnalytics   gameAnalytics;
        public Transform videoContainer;
        public GameObject videoItemGO;
        /// <summary>
        /// ObserveEveryValueChanged checks currentMenuItem once per frame and emits when the value
        /// differs. It also emits the starting value on subscription, which hides every
        /// non-matching dialog at startup.
        /// </summary>
        public IObservable<GameMenuItemType> menuItemTypeObservable;

        /// <summary>
        /// Set true while a video list is loading or a video is being requested. The private setter
        /// means only this class writes the value, and outside code can only read or subscribe.
        /// </summary>
        public ReactiveProperty<bool> loadingProperty { get; private set; }


        private GameMenuItemType currentMenuItem;
        private VideoItem[] items;

        void Awake()
        {
            loadingProperty = new ReactiveProperty<bool>(false);
            // If no object is named config, Find returns null and this line throws. Awake runs
            // before Start, so settings is ready when Start reads MusicEnable.
            config = GameObject.Find("config").GetComponent<Config>();
            sceneManager    = Common.Instance.GetSceneManager();
            gameAnalytics   = Common.Instance.GetGameAnalytics();
            settings        = config.GetGameSettings();
            menuItemTypeObservable = this.ObserveEveryValueChanged(v => v.currentMenuItem);
        }  

        void Start ()
        {            
            gameAnalytics.LogEvent("Adventure", "OpenGameApp");
            
            soundManager.PlayMusic(0.25f);
            // The music starts as the saved setting says.
            if (!settings.MusicEnable)
            {
                soundManager.DisableMusic();
            }
            soundManager.PlayAmbient(6);
            StartCoroutine("RandomEventSounds");

            foreach (GameMenuItem menuItem in FindObjectsOfType<GameMenuItem>())
            {
                menuItem.SetListener(this);
            }
            // Dialogs are found while active; each is then shown only while its type is selected.
            MenuDialogItem[] dialogItems = FindObjectsOfType<MenuDialogItem>();
            menuItemTypeObservable.Subscribe(type =>
            {
                foreach (MenuDialogItem dialogItem in dialogItems)
                {
                    dialogItem.gameObject.SetActive(dialogItem.itemType == type);
                }
            });
        }

        IEnumerator RandomEventSounds()
        {
            while (true) {
                // Integer Random.Range excludes its maximum, so the wait is 5 to 9 whole seconds
                // and the sound index is 7 to 11.
                int rnd = UnityEngine.Random.Range(5, 10);
                yield return new WaitForSeconds(rnd);
                int soundIndex = UnityEngine.Random.Range(7, 12);
                soundManager.PlaySoundFx(soundIndex);
            }
        }

        public void LoadSceneByName(string sceneName)
        {            
            soundManager.StopAll();
            sceneManager.LoadScene(sceneName,true);
        }

        /// <summary>
        /// The index is cast straight to LeaderboardType. When the player is not signed in, the
        /// method authenticates first and shows the board only on success; on failure it does
        /// nothing.
        /// </summary>
        public void LoadLeaderBoard(int index)
        {
            if (FRSingleton<SocialManager>.Instance.IsAuthenticated())
            {
                FRSingleton<SocialManager>.Instance.ShowLeaderboard((LeaderboardType)index);
            }
            else
            {
                FRSingleton<SocialManager>.Instance.Authenticate((success) =>
                {
                    if(success)
                    {
                        FRSingleton<SocialManager>.Instance.ShowLeaderboard((LeaderboardType)index);
                    }
                });
            }
        }

        public void ToggleSubtitles()
        {
            settings.SubtitleEnable = !settings.SubtitleEnable;
            config.SaveSettings();
        }

        public void ToggleVoiceValue()
        {
            settings.VoiceEnable = !settings.VoiceEnable;
            config.SaveSettings();
        }

        /// <summary>
        /// Unlike the subtitle and voice toggles, this one also acts on the sound manager at once,
        /// so the music starts or stops immediately.
        /// </summary>
        public void ToggleMusicValue()
        {
            settings.MusicEnable = !settings.MusicEnable;

            if(settings.MusicEnable)
            {
                soundManager.EnableMusic();
            }
            else
            {
                soundManager.DisableMusic();
            }
            config.SaveSettings();
        }

        public void SetMenuItem (GameMenuItemType value)
        {
            currentMenuItem = value;
        }

        public void OnMenuItemClick(GameMenuItemType type)
        {
            SetMenuItem(type);
        }

        public void OnVideoLoadStartLoading()
        {
            loadingProperty.Value = true;
        }

        public void OnVideoLoadEndLoading()
        {
            loadingProperty.Value = false;
        }

        public void OnVideoLoadSuccess(VideoItem[] items)
        {
            foreach (VideoItem item in items)
            {
                // Each call only appends presenters, and existing children of videoContainer stay
                // in place. Scale is reset after SetParent because reparenting keeps the world
                // scale, which can leave a different local scale.
                GameObject go = GameObject.Instantiate(videoItemGO);
                go.transform.SetParent(videoContainer);
                go.transform.localScale = Vector3.one;
                VideoItemPresenter presenter = go.GetComponent<VideoItemPresenter>();
                presenter.Init(item,this);
            }
        }

        public void OnVideoLoadInvalid(string error)
        {
            Debug.LogError("OnVideoLoadInvalid: " + error);
        }

        public void PlayVideoItem(VideoItem item)
        {
            loadingProperty.Value =true;

            // Post queues the delegate to run later on Unity's main thread instead of inline.
            // loadingProperty is cleared on success, on a null or empty path and on exceptions
            // alike.
            UniRx.MainThreadDispatcher.Post(delegate(object obj)
            {
                try
                {
                    string path = YoutubeUnity.YoutubeVideo.Instance.RequestVideo(item.GetId(), 720);
                    if (path != null && path.Length > 0)
                    {
                        Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
                        StartCoroutine("PlayVideoCoroutine");
                    }
                    loadingProperty.Value = false;
                    
                }
                catch (Exception e)
                {
                    print(e.Message);
                    loadingProperty.Value = false;
                }



            }, null);
        }

        IEnumerator PlayVideoCoroutine()
        {
            float time = Time.realtimeSinceStartup;

            yield return new WaitForSeconds(1f);

            float endTime = Time.realtimeSinceStartup;

            // On mobile, PlayFullScreenMovie pauses the app while the movie plays, so this
            // one-second wait lasts about as long as the movie did. For example, a 45 s movie
            // gives roughly 46 s, which is above 20, so the ad is shown. realtimeSinceStartup is
            // used because timeScale does not affect it.
            if(endTime-time >20f)
            {
                Common.Instance.GetAdCommercial().Show(AdCommercialType.Skippable);
            }
        }

        /// <summary>
        /// Runs the same check with a half-second wait, but the request happens inside the
        /// coroutine and loadingProperty is cleared only after the wait.
        /// </summary>
        IEnumerator PlayVideoCoroutineIOS(VideoItem item)
        {
            loadingProperty.Value = true;

            string path = YoutubeUnity.YoutubeVideo.Instance.RequestVideo(item.GetId(), 720);

            float time = Time.realtimeSinceStartup;

            if (path != null && path.Length > 0)
            {
                Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
            }

            yield return new WaitForSeconds(0.5f);

            float endTime = Time.realtimeSinceStartup;
            loadingProperty.Value = false;

            if (endTime - time > 20f)
            {
                Common.Instance.GetAdCommercial().Show(AdCommercialType.Skippable);
            }
        }

        public void SetFirstStart()
        {
            Common.Instance.SetFirstStart();
        }

        public bool IsFirstStart()
        {
            return Common.Instance.IsFirstStart();
        }
    }
}
