/*
 * Tests run the shared Common singleton through Start() from HostTest. They advance time with Run
 * or Engine.Step and read the shared log text to see what each call recorded. Scene loads are
 * counted by their logged screen lines, ad shows by the callbacks a listener records and by log
 * entries, and saved data by loading it back through managers. The save test changes
 * Application.persistentDataPath and must restore it before its final load.
 */
using System.Collections.Generic;
using SylaVio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rules the menu's jobs rest on: Common's scene manager, ad dispatch, player data.
public class MenuRulesTest : HostTest
{
    /// <summary>
    /// Records each ad callback by name, in arrival order, so a test can compare the whole sequence
    /// at once.
    /// </summary>
    class Listener : AdCommercialListener
    {
        public readonly List<string> calls = new List<string>();
        public void OnAdCommercialLoaded() { calls.Add("loaded"); }
        public void OnAdCommercialFailedToLoad() { calls.Add("failed"); }
        public void OnAdCommercialShown() { calls.Add("shown"); }
        public void OnAdCommercialClosed() { calls.Add("closed"); }
        public void OnAdCommercialFinished() { calls.Add("finished"); }
    }

    /// <summary>
    /// Counts by splitting the log on the full screen line, so a log holding two such lines splits
    /// into three pieces and gives 2.
    /// </summary>
    int Screens(string scene)
    {
        return log.ToString().Split("GA: screen " + scene + "\n").Length - 1;
    }

    [Fact]
    public void SceneManager_LoadingFlagPicksLoader_EachLoadLogged()
    {
        Start();
        FRSceneManager scenes = Common.Instance.GetSceneManager();
        // With the loading flag off, loadingProperty stays false, and the scene only becomes
        // active once time is run.
        scenes.LoadScene(Scenes.Comics, false);
        Assert.False(scenes.loadingProperty.Value);
        Run(0.5f);
        Assert.Equal(Scenes.Comics, SceneManager.GetActiveScene().name);
        Assert.Equal(1, Screens(Scenes.Comics));

        // After SetFirstStart, a flagged load is expected to show blackLoader rather than loader,
        // and to hide it again once the load is done.
        Common.Instance.SetFirstStart();
        scenes.LoadScene(Scenes.Menu, true);
        Assert.True(scenes.loadingProperty.Value);
        Assert.True(Find("common/blackLoader").activeSelf);
        Assert.False(Find("common/loader").activeSelf);
        Run(0.5f);
        Assert.False(Find("common/blackLoader").activeSelf);
        // A total of 2 after a single Menu load here means one Menu screen was already logged
        // before this test's loads.
        Assert.Equal(2, Screens(Scenes.Menu));

        GameObject menu = Find("MenuController");
        scenes.ReloadScene();
        Run(0.5f);
        // Unity's bool conversion is false for a destroyed object, so this checks that the reload
        // replaced the old MenuController.
        Assert.False(menu);
        Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
        Assert.Equal(3, Screens(Scenes.Menu));
    }

    [Fact]
    public void Ads_ShowGoesToItsType_CallbacksOnNextFrame()
    {
        Start();
        AdCommercial ads = Common.Instance.GetAdCommercial();
        // With no listener set, a show must log no onRewardedVideoShown, even after time runs.
        Common.Instance.SetCommercialListener(null);
        ads.Show(AdCommercialType.Skippable);
        Run(0.1f);
        Assert.DoesNotContain("onRewardedVideoShown", log.ToString());

        Listener listener = new Listener();
        Common.Instance.SetCommercialListener(listener);
        ads.Show(AdCommercialType.NonSkippable);
        // Callbacks are never delivered inside Show; one frame step delivers shown, finished and
        // closed, in that order.
        Assert.Empty(listener.calls);
        Engine.Step(Host.FrameTime);
        Assert.Equal(new[] { "shown", "finished", "closed" }, listener.calls);
        Assert.Contains("onRewardedVideoShown", log.ToString());

        listener.calls.Clear();
        ads.Show(AdCommercialType.Skippable);
        Engine.Step(Host.FrameTime);
        Assert.Equal(new[] { "shown", "finished", "closed" }, listener.calls);
    }

    [Fact]
    public void PlayerData_SavedUnderItsKey_KeptInPrefsFile()
    {
        string path = Application.persistentDataPath;
        PlayerDataManager<HighScoreDataObject> data = new PlayerDataManager<HighScoreDataObject>(new LocalPlayerDataHandler("best"));
        Assert.Null(data.LoadData());
        data.SaveData(new HighScoreDataObject(42));
        // Data is kept under the handler's key, so a handler with the key "other" finds nothing.
        Assert.Null(new PlayerDataManager<HighScoreDataObject>(new LocalPlayerDataHandler("other")).LoadData());
        Application.persistentDataPath = path + "-elsewhere";
        Assert.Null(data.LoadData());
        // The path is restored so that the final load, and later tests, use the original
        // directory.
        Application.persistentDataPath = path;
        Assert.Equal(42, data.LoadData().highscore);
    }
}
