/*
 * Tests drive the UI by object path through Do and Find. One checks that reported scores show up
 * as leaderboard rows, and another that pool hooks see every object made for the Lanes scene
 * destroyed when the Menu loads.
 */
using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiJobsTest : HostTest
{
    [Fact]
    public void LeaderboardRows_ReportedScoreShownWhenOpened()
    {
        Start();
        SylaVio.CameTheBox.CBGame game = new SylaVio.CameTheBox.CBGame(null, null, SylaVio.LeaderboardType.BeardyCameTheBottle);
        SylaVio.SocialManager.Instance.ReportScore(game, 7);
        Do("click Menu/Leaderboards");
        Transform rows = Find("Dialogs/Leaderboards/LeaderBoardView/rows").transform;
        Assert.Equal(1, rows.childCount);
        Text[] row = rows.GetChild(0).GetComponentsInChildren<Text>();
        // Each row's Text components read, in order, the rank, the local user name and the score.
        Assert.Equal(new[] { "1", Environment.UserName, "7" }, Array.ConvertAll(row, t => t.text));

        SylaVio.SocialManager.Instance.ReportScore(game, 12);
        Do("click Menu/Settings");
        // Reopening the dialog through Settings shows the new report, which replaces the score in
        // the one row rather than adding a second row.
        Do("click Menu/Leaderboards");
        Run(0.1f);
        Assert.Equal(1, rows.childCount);
        Assert.Equal("12", rows.GetChild(0).Find("value").GetComponent<Text>().text);
    }

    [Fact]
    public void PoolHooks_InstanceHandlerMakesAndDestroysPooledInstances()
    {
        int made = 0, destroyed = 0;
        InstanceHandler.InstantiateDelegates = (prefab, pos, rot) => { made++; return UnityEngine.Object.Instantiate(prefab, pos, rot); };
        InstanceHandler.DestroyDelegates = go => { destroyed++; UnityEngine.Object.Destroy(go); };
        // The hooks are static, so finally clears them even when an assertion fails, keeping later
        // tests off these counters.
        try
        {
            Start(Scenes.Lanes);
            Assert.True(made >= 20);
            Assert.Equal(0, destroyed);
            SylaVio.Common.Instance.GetSceneManager().LoadScene(Scenes.Menu, true);
            Run(1f);
            // Every instance made through the hook must also be destroyed through it once the Menu
            // load has run.
            Assert.Equal(made, destroyed);
        }
        finally
        {
            InstanceHandler.InstantiateDelegates = null;
            InstanceHandler.DestroyDelegates = null;
        }
    }
}
