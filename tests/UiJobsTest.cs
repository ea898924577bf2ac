using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class UiJobsTest : HostTest
{
    class Score : IScore
    {
        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date { get { return DateTime.Today; } }
        public string formattedValue { get { return value + " pts"; } }
        public string userID { get; set; }
        public int rank { get; set; }
    }

    static Score[] Scores(params string[] users)
    {
        return Array.ConvertAll(users, u => new Score { userID = u, rank = Array.IndexOf(users, u) + 1, value = 100 * (users.Length - Array.IndexOf(users, u)) });
    }

    [Fact]
    public void J36_LeaderboardRows_OneRowPerScore()
    {
        Start();
        Do("click Menu/Leaderboards");
        GameObject view = Find("Dialogs/Leaderboards/LeaderBoardView");
        Transform rows = view.transform.Find("rows");
        view.SendMessage("OnLeaderboardLoaded", Scores("anna", "boris", "vera"));
        Run(0.1f);
        Assert.Equal(3, rows.childCount);
        Text[] second = rows.GetChild(1).GetComponentsInChildren<Text>();
        Assert.Equal(new[] { "2", "boris", "200 pts" }, Array.ConvertAll(second, t => t.text));

        view.SendMessage("OnLeaderboardLoaded", Scores("gleb"));
        Run(0.1f);
        Assert.Equal(1, rows.childCount);
        Assert.Equal("gleb", rows.GetChild(0).Find("title").GetComponent<Text>().text);
    }

    [Fact]
    public void J38_PoolHooks_InstanceHandlerMakesAndDestroysPooledInstances()
    {
        int made = 0, destroyed = 0;
        InstanceHandler.InstantiateDelegates = (prefab, pos, rot) => { made++; return UnityEngine.Object.Instantiate(prefab, pos, rot); };
        InstanceHandler.DestroyDelegates = go => { destroyed++; UnityEngine.Object.Destroy(go); };
        try
        {
            Start(Scenes.Lanes);
            Assert.True(made >= 20);
            Assert.Equal(0, destroyed);
            SylaVio.Common.Instance.GetSceneManager().LoadScene(Scenes.Menu, true);
            Run(1f);
            Assert.Equal(made, destroyed);
        }
        finally
        {
            InstanceHandler.InstantiateDelegates = null;
            InstanceHandler.DestroyDelegates = null;
        }
    }
}
