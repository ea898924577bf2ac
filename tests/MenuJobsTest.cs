/*
 * Exercises the menu scene and its links to the games through the host: start-up services,
 * dialogs, sound, settings kept across a restart, leaderboards and the online video list. Video
 * tests start a local HTTP server on a free loopback port and point the menu at it through the
 * VIDEO_LIST_URL environment variable before the scene starts. Settle then steps frames in real
 * time so the request can finish, and Dispose clears the variable and closes the server after each
 * test. Most checks read scene objects by path or search the captured log for lines the menu's
 * services write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SylaVio;
using SylaVio.CameTheBox;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menu's jobs, each through the scenes as the host builds them.
public class MenuJobsTest : HostTest, IDisposable
{
    /// <summary>
    /// Set by Serve; closed between servers within a test and in Dispose, which ends its listener
    /// thread.
    /// </summary>
    HttpListener server;

    // Serves every request with the status and body (no answer at all for status 0) and points the menu at it.
    void Serve(int status, string body)
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped at once so
        // HttpListener can take that port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        // Answers on a background thread so the test thread can keep stepping frames; the loop
        // runs until GetContext throws after the listener closes, and the empty catch ends the
        // thread quietly.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerResponse response = server.GetContext().Response;
                    // Status 0 leaves each request open with no reply, so the client waits until
                    // its own timeout.
                    if (status == 0)
                        continue;
                    response.StatusCode = status;
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        // Set before Start, so the menu reads this address when it loads the list.
        Environment.SetEnvironmentVariable("VIDEO_LIST_URL", url + "videos.json");
    }

    // Frames at a phone's pace, in real time, until the video list stops loading (its timeout is 5 s).
    void Settle()
    {
        // At most 90 frames with 33 ms real sleeps, about 3 s, stopping as soon as loading ends;
        // the sleeps give the server thread and the request real time to run.
        for (int i = 0; i < 90 && Menu().loadingProperty.Value; i++)
        {
            Thread.Sleep(33);
            Engine.Step(Host.FrameTime);
        }
    }

    MenuController Menu()
    {
        return Find("MenuController").GetComponent<MenuController>();
    }

    Transform List()
    {
        return Find("Dialogs/Videos/List").transform;
    }

    /// <summary>
    /// Because the class re-declares IDisposable, this method is the one the test framework calls;
    /// it clears the address, closes any server, then runs the host's own cleanup.
    /// </summary>
    public new void Dispose()
    {
        Environment.SetEnvironmentVariable("VIDEO_LIST_URL", null);
        if (server != null)
            server.Close();
        base.Dispose();
    }

    [Fact]
    public void Start_MenuLoadsBehindLoader_ServicesSetUp_ScreenLogged()
    {
        Host.Start();
        // The loader shows right after start and is hidden once the menu is active a second later.
        Assert.True(Find("common/loader").activeSelf);
        Run(1f);
        Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
        Assert.False(Find("common/loader").activeSelf);
        // By then both ad types are loaded, the player is signed in, and start-up has logged
        // session and screen lines.
        Assert.True(Common.Instance.GetAdCommercial().isLoaded(AdCommercialType.NonSkippable));
        Assert.True(Common.Instance.GetAdCommercial().isLoaded(AdCommercialType.Skippable));
        Assert.True(SocialManager.Instance.IsAuthenticated());
        Assert.Contains("OneSignal: initialised", log.ToString());
        Assert.Contains("Analytics: StartSession", log.ToString());
        Assert.Contains("GA: session start", log.ToString());
        Assert.Contains("GA: screen MenuScene", log.ToString());
        Assert.Contains("Analytics: Screen: MenuScene", log.ToString());
    }

    [Fact]
    public void ExitDialog_ShowHideExit()
    {
        Start();
        Assert.False(Find("common/exit").activeSelf);
        Do("click Menu/Exit");
        Assert.True(Find("common/exit").activeSelf);
        Do("click common/exit/no");
        Assert.False(Find("common/exit").activeSelf);
        // Declining leaves the app running; only yes requests quit.
        Assert.False(Engine.QuitRequested);
        Do("click Menu/Exit");
        Do("click common/exit/yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MenuSound_MusicAmbientEvents_OpenGameAppLogged()
    {
        Start();
        // After 25 s music and ambient are playing, and at least one control past the first seven
        // has an audio source set.
        Run(25f);
        string[] playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
        Assert.Contains("music", playing);
        Assert.Contains("ambient", playing);
        Assert.Contains(Menu().soundManager.AudioControls.Skip(7), c => c.audio != null);
        Assert.Contains("GA: event Adventure / OpenGameApp", log.ToString());
    }

    [Fact]
    public void MenuSections_ItemOpensItsDialog_Highlighted()
    {
        Start();
        Assert.All(new[] { "Games", "Videos", "Leaderboards", "Settings" }, n => Assert.False(Find("Dialogs/" + n).activeSelf));
        Do("click Menu/Settings");
        Run(0.4f);
        Assert.True(Find("Dialogs/Settings").activeSelf);
        // The clicked item is highlighted at first, alpha 0.3 to 1, and fades below 0.1 within 2
        // s.
        Assert.InRange(Find("Menu/Settings").GetComponent<Image>().color.a, 0.3f, 1f);
        Run(2f);
        Assert.InRange(Find("Menu/Settings").GetComponent<Image>().color.a, 0f, 0.1f);
        Do("click Menu/Games");
        Assert.True(Find("Dialogs/Games").activeSelf);
        // Opening another dialog closes the previous one.
        Assert.False(Find("Dialogs/Settings").activeSelf);
    }

    [Fact]
    public void StartGame_AudioStops_SceneLoadsBehindLoadingScreen()
    {
        Start();
        AudioSource[] sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).ToArray();
        Assert.NotEmpty(sounds);
        Do("click Menu/Games");
        Do("click Dialogs/Games/CatchTheBottle");
        // The loader shows at once, and the catch scene is active a second later.
        Assert.True(Find("common/loader").activeSelf);
        Run(1f);
        Assert.Equal(Scenes.Catch, SceneManager.GetActiveScene().name);
        Assert.False(Find("common/loader").activeSelf);
        // `!s` covers sources destroyed with the menu; the others must be stopped.
        Assert.All(sounds, s => Assert.True(!s || !s.isPlaying));
        Assert.Contains("Analytics: Screen: CatchTheBottle", log.ToString());
    }

    AudioSource Music()
    {
        // Throws if no source holds the music clip.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().First(s => s.clip.name == "music");
    }

    [Fact]
    public void Settings_SubtitlesVoiceMusic_KeptAfterRestart()
    {
        Start();
        GameSettings settings = Find("common/config").GetComponent<Config>().GetGameSettings();
        Do("click Menu/Settings");
        Do("click Dialogs/Settings/Subtitles");
        Do("click Dialogs/Settings/Voice");
        Assert.False(settings.SubtitleEnable);
        Assert.False(settings.VoiceEnable);
        Do("click Dialogs/Settings/Music");
        Assert.False(settings.MusicEnable);
        // Music off mutes the music source by setting its volume to 0; on restores a volume above
        // 0.
        Assert.Equal(0f, Music().volume);
        Do("click Dialogs/Settings/Music");
        Assert.True(settings.MusicEnable);
        Assert.True(Music().volume > 0f);
        Do("click Dialogs/Settings/Music");
        // Music is switched off again before quitting, so the restart can show the setting was
        // saved.
        Do("quit");

        Start();
        // After the restart music is still muted and voice still off, and Adventure starts with
        // subtitles off and their object hidden.
        Assert.Equal(0f, Music().volume);
        Assert.False(Find("common/config").GetComponent<Config>().GetGameSettings().VoiceEnable);
        Do("click Menu/Games");
        Do("click Dialogs/Games/Adventure");
        Run(1f);
        Assert.False(UnityEngine.Object.FindObjectOfType<GameMenuController>().IsSubtitleEnabled());
        Assert.False(Find("GamePlayCanvas/GamePlay/subtitle").activeInHierarchy);
    }

    [Fact]
    public void Leaderboard_ShowsBoardWithReportedScore()
    {
        Start();
        // A score of 42 for a CBGame with LeaderboardType.BeardyCameTheBottle is reported before
        // the dialog opens.
        SocialManager.Instance.ReportScore(new CBGame(null, null, LeaderboardType.BeardyCameTheBottle), 42);
        Do("click Menu/Leaderboards");
        Do("click Dialogs/Leaderboards/CatchTheBottle");
        Assert.True(SocialManager.Instance.IsAuthenticated());
        // The CatchTheBottle entry opens the board ending in 2, which has no scores, while
        // CameTheBox opens the one ending in 1 with 42 in first place.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID_2: no scores", log.ToString());
        Do("click Dialogs/Leaderboards/CameTheBox");
        Assert.Matches(@"Leaderboard YOUR_LEADERBOARD_ID_1: 1\. \S+ 42", log.ToString());
    }

    [Fact]
    public void VideoList_OneItemPerVideo_BadReplyEndsLoading()
    {
        Serve(200, "{\"video\":[{\"id\":1,\"type\":\"youtube\",\"code\":\"aaaaaaaaaaa\"},{\"id\":2,\"type\":\"youtube\",\"code\":\"bbbbbbbbbbb\"}]}");
        Start();
        Settle();
        Assert.False(Menu().loadingProperty.Value);
        // Two videos give two items, each showing its loading indicator with its button disabled.
        Assert.Equal(2, List().childCount);
        VideoItemPresenter item = List().GetChild(0).GetComponent<VideoItemPresenter>();
        Assert.True(item.loading.activeSelf);
        Assert.False(item.button.interactable);
        // The first server is closed before an HTML reply is served; that yields no items but
        // still ends loading.
        server.Close();

        Serve(200, "<html>not a list</html>");
        Start();
        Settle();
        Assert.False(Menu().loadingProperty.Value);
        Assert.Equal(0, List().childCount);
    }

    [Fact]
    public void PlayVideo_WithoutNetwork_ErrorPrintedLoadingCleared()
    {
        Serve(200, "{\"video\":[{\"id\":1,\"type\":\"youtube\",\"code\":\"aaaaaaaaaaa\"}]}");
        Start();
        Settle();
        List<bool> loading = new List<bool>();
        // A UniRx reactive property sends its current value on subscribe, so the list gets false,
        // then true while the video opens, then false.
        Menu().loadingProperty.Subscribe(loading.Add);
        int logged = log.ToString().Length;
        Do("send Dialogs/Videos/List/VideoItem(Clone) ButtonClickHandler");
        Run(0.5f);
        Assert.Equal(new[] { false, true, false }, loading);
        // Only log text written after the click is searched: the video's address is logged and the
        // full-screen player is never started.
        Assert.Contains("www.youtube.com", log.ToString().Substring(logged));
        Assert.DoesNotContain("PlayFullScreenMovie", log.ToString());
    }

    [Fact]
    public void Comics_BackToMenu()
    {
        Start();
        Do("click Menu/Games");
        Do("click Dialogs/Games/Comics");
        Run(1f);
        Assert.Equal(Scenes.Comics, SceneManager.GetActiveScene().name);
        Do("click ComicsCanvas/Menu");
        Run(1f);
        Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
        Assert.False(Find("common/loader").activeSelf);
        // The menu screen is logged twice, once at start and once on return.
        Assert.Equal(2, log.ToString().Split("Analytics: Screen: MenuScene").Length - 1);
    }

    [Fact]
    public void VideoList_HttpErrorEmptyListOrNoReply_LoadingEnds()
    {
        // A 500 status leaves the list empty even with a valid body.
        Serve(500, "{\"video\":[{\"id\":1,\"type\":\"youtube\",\"code\":\"aaaaaaaaaaa\"}]}");
        Start();
        Settle();
        Assert.False(Menu().loadingProperty.Value);
        Assert.Equal(0, List().childCount);
        server.Close();

        // An empty video array also yields no items.
        Serve(200, "{\"video\":[]}");
        Start();
        Settle();
        Assert.False(Menu().loadingProperty.Value);
        Assert.Equal(0, List().childCount);
        server.Close();

        // With no reply, loading is still on after 3.5 s and off by 4.5 s, with no items added.
        Serve(0, null);
        Start();
        Run(3.5f);
        Assert.True(Menu().loadingProperty.Value);
        Run(1f);
        Assert.False(Menu().loadingProperty.Value);
        Assert.Equal(0, List().childCount);
    }
}
