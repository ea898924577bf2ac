/*
 * Plays the lane-crossing scene through the host as a user would: clicks on named buttons, a tap
 * that steps one row forward, and press-release swipes for the other directions. Helpers read the
 * current CBGame from the scene's controller, label text, and vehicles by row, relying on a row's
 * world z being its index. Each test gives input, runs game time so movement, timers and canvases
 * settle, then checks positions, labels, audio and time scale. The score throughout is the
 * furthest row reached minus the starting row 4.
 */
using System.Linq;
using SylaVio.CameTheBox;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The lane-crossing game played through the host.
public class LaneJobsTest : HostTest
{
    /// <summary>
    /// The tap lands above the swipe origin at 640 360; in these tests each tap moves one row
    /// forward unless the cell is blocked.
    /// </summary>
    const string Play = "click PreStartCanvas(Clone)/playButton", Tap = "tap 640 300";

    static CBGame Game
    {
        // Looked up on each use instead of being cached.
        get { return Object.FindObjectOfType<CBGameController>().GetGame(); }
    }

    static string Label(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    static CBVehicleView[] OnRow(int row)
    {
        // Exact comparison works because a row's z is the whole number of its index.
        return Object.FindObjectsOfType<CBVehicleView>().Where(v => v.transform.position.z == row).ToArray();
    }

    static string Vehicle()
    {
        // Full path of the first pooled vehicle, for touch commands that put it against the
        // player.
        return "roadPool/" + Find("roadPool").transform.GetChild(0).name;
    }

    void Swipe(int dx, int dy)
    {
        // A drag of 200 pixels sideways moves one column; a drag of -200 in y steps back one row.
        Do("press 640 360");
        Do("release " + (640 + dx) + " " + (360 + dy));
    }

    // Seeds the layout once the scene is loaded and before its controller builds the map.
    void StartSeeded(int seed)
    {
        Start();
        SylaVio.Common.Instance.GetSceneManager().LoadScene("CameTheBox", true);
        // Steps single frames until CameTheBox is active, so the seed set next is the one map
        // building draws from.
        while (SceneManager.GetActiveScene().name != "CameTheBox")
            Engine.Step(Host.FrameTime);
        Random.InitState(seed);
        Run(1f);
    }

    [Fact]
    public void LaneStart_TwentyTilesGrassFirstCameraAndBordersFollowPlay()
    {
        Start("CameTheBox");
        CBTileView[] tiles = Object.FindObjectsOfType<CBTileView>();
        // A new run shows 20 rows; those below 12 are bare grass without objects, and at least one
        // vehicle row exists.
        Assert.Equal(20, tiles.Length);
        Assert.All(tiles.Where(t => t.transform.position.z < 12), t => Assert.Equal("grass", t.transform.parent.name));
        Assert.Contains(tiles, t => t is CBVehicalTileView);
        Assert.DoesNotContain(Object.FindObjectsOfType<CBMapObjectView>(), o => o.transform.position.z < 12);
        Transform player = Find("player(Clone)").transform, camera = Find("followCamera(Clone)").transform;
        Vector3 offset = camera.position - player.position;
        // The player starts at column 4, row 4.
        Assert.Equal(MapHelper.ToWorldPosition(new MapPosition(4, 4)), player.position);

        Do(Play);
        Run(0.2f);
        Assert.Null(GameObject.Find("PreStartCanvas(Clone)"));
        Do(Tap);
        Run(1f);
        // One tap reaches row 5 within a second; the camera keeps its starting offset and the
        // borders move to row 5's skew and depth.
        Assert.True((player.position - MapHelper.ToWorldPosition(new MapPosition(4, 5))).magnitude < 0.05f);
        Assert.True((camera.position - player.position - offset).magnitude < 0.001f);
        Assert.Equal(new Vector3(5 * CBConstants.mapOffsetX, 5 * CBConstants.mapOffsetY, 5), Find("borders(Clone)").transform.position);
    }

    [Fact]
    public void LaneMove_SwipesAndTapsScoreBestRowObjectsBlockTilesScrollVehiclesCross()
    {
        Start("CameTheBox");
        CBVehicleView car = Object.FindObjectsOfType<CBVehicleView>().First();
        Vector3 from = car.transform.position;
        Do(Play);
        Run(0.2f);
        // Vehicles drive once play starts: x changes while the row stays.
        Assert.NotEqual(from.x, car.transform.position.x);
        Assert.Equal(from.z, car.transform.position.z);

        Do(Tap);
        // Tap to (4,5), right to (5,5), back to (5,4); the score stays 1, the best row reached,
        // not the current one.
        Swipe(200, 0);
        Swipe(0, -200);
        Run(0.1f);
        Assert.Equal(new MapPosition(5, 4), Game.GetPlayer().GetPosition());
        Assert.Equal("1", Label("GamePlayCanvas(Clone)/scoreLabel"));

        CBMap map = Game.GetMap();
        // An object at (5,5) on row 5 blocks the tap, so the player stays at (5,4).
        map.AddMapObject(new CBMapObject(new MapPosition(5, 5)), map.GetTileAtIndex(5));
        Do(Tap);
        Assert.Equal(new MapPosition(5, 4), Game.GetPlayer().GetPosition());
        // Left to (4,4), then two taps reach (4,6) for a score of 2.
        Swipe(-200, 0);
        Do(Tap);
        Do(Tap);
        Run(0.1f);
        Assert.Equal(new MapPosition(4, 6), Game.GetPlayer().GetPosition());
        Assert.Equal("2", Label("GamePlayCanvas(Clone)/scoreLabel"));
        float[] rows = Object.FindObjectsOfType<CBTileView>().Select(t => t.transform.position.z).ToArray();
        // At row 6 the map holds 24 rows spanning z 2 to 25.
        Assert.Equal(24, rows.Length);
        Assert.Equal(2, rows.Min());
        Assert.Equal(25, rows.Max());
        // The whole sequence must log no exception.
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void LaneDeath_VehicleThreeStepsBackOrIdleEndTheRunWithSound()
    {
        Start("CameTheBox");
        Do(Play);
        Run(0.2f);
        // Touching a vehicle kills at once: the animator's Dead flag is set and the gameOver clip
        // plays.
        Do("touch player(Clone) " + Vehicle());
        Assert.True(Find("player(Clone)").GetComponent<Animator>().GetBool("Dead"));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip.name == "gameOver" && s.isPlaying);
        Run(1.2f);
        // After 1.2 s the revive offer shows the first of three revives.
        Assert.Equal("1 из 3", Label("PreGameOverCanvas(Clone)/timesLabel"));

        Do("click PreGameOverCanvas(Clone)/yesButton");
        Run(0.5f);
        // After a revive two steps back keep the player alive and the third kills.
        Swipe(0, -200);
        Swipe(0, -200);
        Assert.Equal(CBPlayer.PlayerState.alive, Game.GetPlayer().GetState());
        Swipe(0, -200);
        Assert.Equal(CBPlayer.PlayerState.dead, Game.GetPlayer().GetState());
        Run(1.2f);
        Assert.Equal("2 из 3", Label("PreGameOverCanvas(Clone)/timesLabel"));

        Do("click PreGameOverCanvas(Clone)/yesButton");
        // With no input after the second revive, the run is still on at 5.5 s and has ended by 8
        // s.
        Run(5.5f);
        Assert.NotNull(GameObject.Find("GamePlayCanvas(Clone)"));
        Run(2.5f);
        Assert.NotNull(GameObject.Find("PreGameOverCanvas(Clone)"));
    }

    [Fact]
    public void LanePause_StopsTimeResumeRestartExit()
    {
        Start("CameTheBox");
        Do(Play);
        Run(0.2f);
        Do("click GamePlayCanvas(Clone)/pauseButton");
        Run(0.2f);
        // Pausing sets time scale to 0, so a car stays put through 7 s.
        Assert.Equal(0f, Time.timeScale);
        Transform car = Object.FindObjectsOfType<CBVehicleView>().First().transform;
        float x = car.position.x;
        Run(7f);
        Assert.Equal(x, car.position.x);

        Do("click PauseCanvas(Clone)/Panel/resumeButton");
        Run(0.2f);
        // Resume restores scale 1, closes the pause canvas and the car moves again.
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseCanvas(Clone)"));
        Assert.NotNull(GameObject.Find("GamePlayCanvas(Clone)"));
        Assert.NotEqual(x, car.position.x);

        Do(Tap);
        Do("click GamePlayCanvas(Clone)/pauseButton");
        Run(0.2f);
        Do("click PauseCanvas(Clone)/Panel/restartButton");
        // Restart keeps scale 1, returns to the pre-start canvas and resets to 0 the score the tap
        // had raised.
        Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PreStartCanvas(Clone)"));
        Assert.Equal(0, Game.GetScore());

        Do(Play);
        Run(0.2f);
        Do("click GamePlayCanvas(Clone)/pauseButton");
        Run(0.2f);
        Do("click PauseCanvas(Clone)/Panel/exitButton");
        Run(1f);
        // Exit asks first: the exit panel replaces the pause panel and time stays stopped; no
        // returns to the panel, yes loads the menu at scale 1.
        Assert.True(Find("PauseCanvas(Clone)/ExitPanel").activeSelf);
        Assert.False(Find("PauseCanvas(Clone)/Panel").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Do("click PauseCanvas(Clone)/ExitPanel/noButton");
        Assert.True(Find("PauseCanvas(Clone)/Panel").activeSelf);
        Do("click PauseCanvas(Clone)/Panel/exitButton");
        Do("click PauseCanvas(Clone)/ExitPanel/yesButton");
        Run(1f);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LaneGameOver_ScoreBestKeptAndReportedRestartExitLeaderboard()
    {
        Start("CameTheBox");
        Do(Play);
        Run(0.2f);
        Do(Tap);
        Do(Tap);
        // Two taps score 2; 7.5 s without input ends the run, and declining the revive opens the
        // game-over screen.
        Run(7.5f);
        Do("click PreGameOverCanvas(Clone)/noButton");
        Run(0.2f);
        Assert.Equal("2", Label("GameOverCanvas(Clone)/Panel/scoreValue"));
        Assert.Equal("2", Label("GameOverCanvas(Clone)/Panel/highscoreValue"));
        Do("click GameOverCanvas(Clone)/Panel/leaderboardButton");
        // The leaderboard button logs the board with first place holding the best, 2.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID_1: 1. ", log.ToString());
        Assert.EndsWith(" 2", log.ToString().Split('\n').Last(l => l.StartsWith("Leaderboard")).Trim());

        Do("click GameOverCanvas(Clone)/Panel/restartButton");
        Run(1f);
        Do(Play);
        Run(0.2f);
        Do(Tap);
        Run(7.5f);
        Do("click PreGameOverCanvas(Clone)/noButton");
        Run(0.2f);
        Assert.Equal("1", Label("GameOverCanvas(Clone)/Panel/scoreValue"));
        // The second run scores 1 while the best stays 2.
        Assert.Equal("2", Label("GameOverCanvas(Clone)/Panel/highscoreValue"));
        Do("click GameOverCanvas(Clone)/Panel/exitButton");
        Assert.True(Find("GameOverCanvas(Clone)/ExitPanel").activeSelf);
        Do("click GameOverCanvas(Clone)/ExitPanel/yesButton");
        Run(1f);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LaneRevive_OfferAdClearsLanesAroundAndPlaysOnNoEnds()
    {
        // Seed 1 fixes a layout with a vehicle on row 13, just ahead of the player at row 12 after
        // eight taps.
        StartSeeded(1);
        Do(Play);
        Run(0.2f);
        for (int i = 0; i < 8; i++)
            Do(Tap);
        Assert.NotEmpty(OnRow(13));
        Do("touch player(Clone) " + Vehicle());
        Run(1.2f);
        Assert.Equal("1 из 3", Label("PreGameOverCanvas(Clone)/timesLabel"));

        Do("click PreGameOverCanvas(Clone)/yesButton");
        Run(0.5f);
        // Accepting shows the rewarded video and clears vehicles from row 13, while row 14 keeps
        // its own.
        Assert.Contains("onRewardedVideoShown", log.ToString());
        Assert.Empty(OnRow(13));
        Assert.NotEmpty(OnRow(14));
        Assert.False(Find("player(Clone)").GetComponent<Animator>().GetBool("Dead"));
        Do(Tap);
        Run(0.1f);
        // A tap onto the cleared row 13 scores 9 and the row stays empty.
        Assert.Equal("9", Label("GamePlayCanvas(Clone)/scoreLabel"));
        Assert.Empty(OnRow(13));

        Do("touch player(Clone) " + Vehicle());
        Run(1.2f);
        Assert.Equal("2 из 3", Label("PreGameOverCanvas(Clone)/timesLabel"));
        Do("click PreGameOverCanvas(Clone)/noButton");
        Run(0.2f);
        // Declining the second offer ends the run with the score reached, 9.
        Assert.Equal("9", Label("GameOverCanvas(Clone)/Panel/scoreValue"));
    }
}
