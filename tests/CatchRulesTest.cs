/*
 * Checks the catch game's rules on a fresh Game asset, through the CatchTheBottle scene, and on
 * the weighted random pick. The model tests call Game methods in sequence and read the counters
 * back, so each assertion depends on the calls before it. The scene test drives the host with
 * touch and click commands and runs game time forward before reading where pilferers landed.
 */
using System.Collections.Generic;
using System.Linq;
using SylaVio;
using UnityEngine;
using Xunit;

// The rules the catch game's jobs rest on: the Game model, spawn point choice, weighted choice.
public class CatchRulesTest : HostTest
{
    static Game NewGame()
    {
        // Created anew each time, so every test starts from the asset's defaults and not from
        // values an earlier test left.
        return (Game)ScriptableObject.CreateInstance(typeof(Game));
    }

    [Fact]
    public void Game_LivesRevivesAndScore()
    {
        Game game = NewGame();
        game.DecreaseLive(1);
        Assert.True(game.isAlive());
        // Lives stop at 0: taking 5 more cannot push the count negative.
        game.DecreaseLive(5);
        Assert.Equal(0, game.GetLivesAmount());
        Assert.False(game.isAlive());
        for (int i = 1; i <= 3; i++)
        {
            // The resurrect counter reads 1, 2, 3 before each revive, so it counts revives used
            // upward; each revive restores exactly one life, and after the third none are left.
            Assert.True(game.canResurrect());
            Assert.Equal(i, game.GetAvailableResurrectTimes());
            game.Resurrect();
            Assert.Equal(1, game.GetLivesAmount());
        }
        Assert.False(game.canResurrect());

        game.AddScore(3);
        // A score of 3 minus 5 stops at 0.
        game.ReduceScore(5);
        Assert.Equal(0, game.GetScore());
        game.SetHighscore(10);
        // The lower value 4 does not replace 10: at score 10 there is no new high score, and only
        // 11 made current becomes the best.
        game.SetHighscore(4);
        game.AddScore(10);
        Assert.False(game.isHighScore());
        game.AddScore(1);
        game.SetCurrentScoreAsHighScore();
        Assert.Equal(11, game.GetHighscore());
    }

    [Fact]
    public void Game_SpawnTimeShrinksInStagesAndNeverReachesTheFloor()
    {
        Game game = NewGame();
        game.SetSpawnTimeFrom(1f);
        game.SetSpawnTimeTo(3f);
        List<float> steps = new List<float>();
        for (int i = 0; i < 12; i++)
        {
            float before = game.GetSpawnTimeTo();
            game.DecreaseTimeSpawn();
            steps.Add(before - game.GetSpawnTimeTo());
        }
        // Twelve reductions from a top of 3: seven of 0.05, two of 0.01, two of 0.005, then
        // 0.05/15, leaving the top near 2.6167.
        float[] expected = { .05f, .05f, .05f, .05f, .05f, .05f, .05f, .01f, .01f, .005f, .005f, .05f / 15 };
        Assert.All(expected.Zip(steps), p => Assert.Equal(p.First, p.Second, 4));
        // The bottom falls by the same amounts, so the gap of 2 between the bounds is kept.
        Assert.Equal(1f - 3f + game.GetSpawnTimeTo(), game.GetSpawnTimeFrom(), 4);

        game = NewGame();
        game.DecreaseTimeSpawn();
        // Restore brings a fresh game back to 1 and 2 after one reduction.
        game.RestoreTimeSpawn();
        Assert.Equal(1f, game.GetSpawnTimeFrom(), 4);
        Assert.Equal(2f, game.GetSpawnTimeTo(), 4);

        game = NewGame();
        game.SetSpawnTimeFrom(0.54f);
        game.SetSpawnTimeTo(0.93f);
        // With bounds of 0.54 and 0.93 a reduction changes neither.
        game.DecreaseTimeSpawn();
        Assert.Equal(0.54f, game.GetSpawnTimeFrom());
        Assert.Equal(0.93f, game.GetSpawnTimeTo());
    }

    [Fact]
    public void Game_EventOncePerHundred_PreEventInTheLastFourPoints()
    {
        Game game = NewGame();
        Assert.False(game.CanShowSpawnEvent());
        // The pre-event state covers 96 to 99: off at 95, on at 96.
        game.AddScore(95);
        Assert.False(game.IsPreEventState());
        game.AddScore(1);
        Assert.True(game.IsPreEventState());
        game.AddScore(3);
        Assert.False(game.CanShowSpawnEvent());
        game.AddScore(1);
        Assert.False(game.IsPreEventState());
        // At 100 the event may show once; the next query is already false, and falling back to 96
        // does not restore the pre-event state.
        Assert.True(game.CanShowSpawnEvent());
        Assert.False(game.CanShowSpawnEvent());
        game.ReduceScore(4);
        Assert.False(game.IsPreEventState());
        // At 196 the next hundred's pre-event state begins, and 200 allows the event again.
        game.AddScore(100);
        Assert.True(game.IsPreEventState());
        game.AddScore(4);
        Assert.True(game.CanShowSpawnEvent());
    }

    void Catch()
    {
        // Each touch command names two objects: the spawner with the pilferer's bottle, then the
        // pooled score bottle with the catcher.
        Do("touch BottleSpawner Pools/Pilferer/Pilferer(Clone)/Bottle");
        Do("touch Pools/ScoreItems/Bottle(Clone) Player/Catcher");
    }

    // New pilferers since `from`, by where they landed.
    static List<Vector3> Landed(int from)
    {
        // Children added after the count sit past index `from`, so skipping that many leaves the
        // new ones.
        return Find("Pools/Pilferer").transform.Cast<Transform>().Skip(from).Select(t => t.position).ToList();
    }

    [Fact]
    public void SpawnPoints_NotTwiceInARow_BlockedByRatAndEvent_SpawnerTakesTheNext()
    {
        Start("CatchTheBottle");
        GameController game = Object.FindObjectOfType<GameController>();
        Transform topRight = Find("SpawnPoints/TopRight").transform, topLeft = Find("SpawnPoints/TopLeft").transform, bottomRight = Find("SpawnPoints/BottomRight").transform;
        // A point is refused straight after it was granted, while another point is still granted.
        Assert.True(game.CanUseSpawnPoint(null, topRight));
        Assert.False(game.CanUseSpawnPoint(null, topRight));
        Assert.True(game.CanUseSpawnPoint(null, topLeft));
        // A rat spawned at BottomRight keeps that point refused until 2.1 s have passed.
        game.StartCoroutine(game.SpawnObject("RatPool", new List<float> { 1f }, bottomRight));
        Assert.False(game.CanUseSpawnPoint(null, bottomRight));
        Run(2.1f);
        Assert.True(game.CanUseSpawnPoint(null, bottomRight));

        Do("click UI/GamePreStartCanvas/Start");
        Run(13f);
        // All weight goes to the first point, so a pilferer landing elsewhere shows the spawner
        // moving on from a blocked point.
        Find("PilfererSpawner").GetComponent<SpawnerImpl>().pointsFrequencies = new List<float> { 1f, 0f, 0f, 0f };
        // 96 catches put the score in the pre-event range, during which no new pilferer lands at
        // TopRight.
        for (int i = 0; i < 96; i++)
            Catch();
        int count = Find("Pools/Pilferer").transform.childCount;
        Run(6f);
        Assert.NotEmpty(Landed(count));
        Assert.DoesNotContain(topRight.position, Landed(count));
        // Four more catches reach 100; after the event, new pilferers land at TopRight again.
        for (int i = 0; i < 4; i++)
            Catch();
        Run(4f);
        count = Find("Pools/Pilferer").transform.childCount;
        Run(6f);
        Assert.Contains(topRight.position, Landed(count));
    }

    [Fact]
    public void RandomFromDistribution_FollowsTheWeights()
    {
        Random.InitState(7);
        int[] counts = new int[4];
        for (int i = 0; i < 4000; i++)
            counts[RandomFromDistribution.RandomChoiceFollowingDistribution(new List<float> { 0f, 3f, 1f, 0f })]++;
        // Zero weights are never drawn, weights 3 and 1 come out within 10 percent of 3 to 1, and
        // a single weight always yields index 0.
        Assert.Equal(0, counts[0] + counts[3]);
        Assert.InRange(counts[1] / (float)counts[2], 2.7f, 3.3f);
        Assert.Equal(0, RandomFromDistribution.RandomChoiceFollowingDistribution(new List<float> { 2f }));
    }
}
