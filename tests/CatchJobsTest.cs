/*
 * Plays the CatchTheBottle scene through clicks on its UI and touches between named objects, and
 * checks the game model behind it. Throw stands for one bottle: touching the spawner with a
 * pilferer's bottle makes a falling Bottle(Clone), and touching that bottle to Player/Catcher
 * counts a catch while touching it to Killer counts a miss. Model reads GameController's private
 * game field through reflection, so tests can check state, score, lives and spawn timing that the
 * UI does not show. Play gets past the start button, the countdown and the intro to the point
 * where the first pilferer stands in the scene.
 */
using System.Linq;
using System.Reflection;
using SylaVio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CatchJobsTest : HostTest
{
    // Start, countdown and intro; then the first pilferer is there.
    void Play()
    {
        Start("CatchTheBottle");
        Do("click UI/GamePreStartCanvas/Start");
        // 13 s matches the timing in CatchStart_CountdownIntroThenPlayAndSpawns: still
        // GamePreStart 8.5 s after the click, GamePlay by 13 s.
        Run(13f);
    }

    // A pilferer's bottle reaches the chute end; the bottle falls onto `to`.
    void Throw(string to)
    {
        // The path names the first pilferer's Bottle child, so a pilferer must already be in the
        // pool, as it is after Play.
        Do("touch BottleSpawner Pools/Pilferer/Pilferer(Clone)/Bottle");
        Do("touch Pools/ScoreItems/Bottle(Clone) " + to);
    }

    static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    static int Active(string path)
    {
        // Counts only direct children whose own active flag is set, so inactive pooled objects are
        // left out.
        return Find(path).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    static Game Model()
    {
        // GetField returns null if the field is renamed, and then this line throws instead of
        // returning a model.
        return (Game)typeof(GameController).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<GameController>());
    }

    [Fact]
    public void CatchStart_CountdownIntroThenPlayAndSpawns()
    {
        // Before the click nothing spawns and the player is scaled to zero. 3.5 s after the click
        // the player has grown to full size and the intro speech is running. Pilferers appear only
        // once the state turns GamePlay, between 8.5 and 13 s after the click, the first at (3, 2,
        // 0).
        Start("CatchTheBottle");
        Run(5f);
        Assert.Equal(0, Find("Pools/Pilferer").transform.childCount);
        Assert.Equal(Vector3.zero, Find("Player").transform.localScale);
        Do("click UI/GamePreStartCanvas/Start");
        Assert.False(Find("UI/GamePreStartCanvas").activeSelf);
        Assert.True(Find("UI/GamePlayCanvas").activeSelf);
        Run(3.5f);
        Assert.Equal(Vector3.one, Find("Player").transform.localScale);
        Assert.True(Find("Palich").GetComponent<Animator>().GetBool("SpeachWithText"));
        Run(5f);
        Assert.Equal(GameState.GamePreStart, Model().GetState());
        Assert.Equal(0, Find("Pools/Pilferer").transform.childCount);
        Run(4.5f);
        Assert.Equal(GameState.GamePlay, Model().GetState());
        Assert.Equal(new Vector3(3f, 2f, 0f), Find("Pools/Pilferer/Pilferer(Clone)").transform.position);
    }

    [Fact]
    public void Catch_PosesScoreSpeedupAndPalichEvent()
    {
        Play();
        Transform player = Find("Player").transform;
        Animator animator = player.GetComponent<Animator>();
        // Left buttons mirror the player to scale x -1 and right buttons set it back to 1.
        // TopLeft, the first click, sets neither position flag, while BottomLeft and TopRight set
        // BottomPosition and TopPosition.
        Do("click UI/GamePlayCanvas/TopLeft");
        Assert.Equal(-1f, player.localScale.x);
        Assert.False(animator.GetBool("TopPosition") || animator.GetBool("BottomPosition"));
        Do("click UI/GamePlayCanvas/BottomLeft");
        Assert.True(animator.GetBool("BottomPosition"));
        Do("click UI/GamePlayCanvas/BottomRight");
        Assert.Equal(1f, player.localScale.x);
        Do("click UI/GamePlayCanvas/TopRight");
        Assert.True(animator.GetBool("TopPosition"));

        // The score shows four digits. The upper spawn interval is 3 after one catch; after ten
        // catches it has dropped by 0.05 to 2.95, and the lower bound is 0.95.
        Throw("Player/Catcher");
        Assert.Equal("0001", Text("UI/GamePlayCanvas/Score"));
        Assert.True(animator.GetBool("Catch"));
        Assert.Equal(3f, Model().GetSpawnTimeTo(), 3);
        for (int i = 1; i < 10; i++)
            Throw("Player/Catcher");
        Assert.Equal(2.95f, Model().GetSpawnTimeTo(), 3);
        Assert.Equal(0.95f, Model().GetSpawnTimeFrom(), 3);

        Animator palich = Find("Palich").GetComponent<Animator>();
        // After 99 catches the special speech has not fired; the hundredth catch, score 0100, sets
        // SpeachWithoutText.
        for (int i = 10; i < 99; i++)
            Throw("Player/Catcher");
        Assert.False(palich.GetBool("SpeachWithoutText"));
        Throw("Player/Catcher");
        Assert.Equal("0100", Text("UI/GamePlayCanvas/Score"));
        Assert.True(palich.GetBool("SpeachWithoutText"));
    }

    [Fact]
    public void Lives_MissLitterAndRatCostALife_RatsJump_BirdsLeave()
    {
        Play();
        // Active Live objects mark lost lives, so one miss shows Live0 only.
        Throw("Killer");
        Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 2 }.Select(i => Find("UI/GamePlayCanvas/Lives/Live" + i).activeSelf));
        for (int i = 0; i < 40; i++)
            Throw("Player/Catcher");
        // After 40 catches, the loop waits a second at a time, up to 60 s, until a litter
        // pilferer, a rat and a bird are all out.
        for (int i = 0; i < 60 && !(GameObject.Find("LitterPilferer(Clone)") && GameObject.Find("Rat(Clone)") && GameObject.Find("Bird(Clone)")); i++)
            Run(1f);

        // Catching litter costs 5 points and a life: the score goes from 40 to 0035 and Live1
        // shows.
        Do("touch LitterSpawner Pools/Pilferer/LitterPilferer(Clone)/Litter");
        Do("touch Pools/Litter/Litter(Clone) Player/Catcher");
        Assert.Equal("0035", Text("UI/GamePlayCanvas/Score"));
        Assert.True(Find("UI/GamePlayCanvas/Lives/Live1").activeSelf);

        GameObject bird = Find("Pools/Bird/Bird(Clone)");
        // A bird that reaches the Killer is deactivated.
        Do("touch Pools/Bird/Bird(Clone) Killer");
        Assert.False(bird.activeSelf);

        Rigidbody2D rat = Find("Pools/RatPool/Rat(Clone)").GetComponent<Rigidbody2D>();
        Assert.Equal(0f, rat.velocity.y);
        // The Jumper gives a rat upward speed. Catching the rat also costs 5 points and the last
        // life, from 35 to 0030, leaving 0 lives.
        Do("touch Jumper Pools/RatPool/Rat(Clone)");
        Assert.True(rat.velocity.y > 0f);
        Do("touch Pools/RatPool/Rat(Clone) Player/Catcher");
        Assert.Equal("0030", Text("UI/GamePlayCanvas/Score"));
        Assert.False(rat.gameObject.activeSelf);
        Assert.Equal(0, Model().GetLivesAmount());
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void CatchPauseResumeExitRestart()
    {
        Play();
        Throw("Player/Catcher");
        // While the game is paused, no pilferer spawns in six seconds.
        Do("click UI/GamePlayCanvas/Pause");
        Assert.True(Find("UI/GamePauseCanvas").activeSelf);
        Assert.False(Find("UI/GamePlayCanvas").activeSelf);
        int pilferers = Find("Pools/Pilferer").transform.childCount;
        Run(6f);
        Assert.Equal(pilferers, Find("Pools/Pilferer").transform.childCount);

        // Resume runs a 3.5 s countdown before the play canvas returns and catches count again.
        Do("click UI/GamePauseCanvas/Resume");
        Run(3.5f);
        Assert.True(Find("UI/GamePlayCanvas").activeSelf);
        Throw("Player/Catcher");
        Assert.Equal("0002", Text("UI/GamePlayCanvas/Score"));

        Do("click UI/GamePlayCanvas/Pause");
        // The exit prompt sets timeScale to 0; No goes back to the pause canvas with timeScale 1.
        Do("click UI/GamePauseCanvas/Exit");
        Assert.True(Find("UI/ExitCanvas").activeSelf);
        Assert.False(Find("UI/GamePauseCanvas").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Do("click UI/ExitCanvas/No");
        Assert.True(Find("UI/GamePauseCanvas").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Restart goes back to the pre-start canvas with the score reset; Exit and then Yes leaves
        // for MenuScene.
        Do("click UI/GamePauseCanvas/Restart");
        Run(2f);
        Assert.True(Find("UI/GamePreStartCanvas").activeSelf);
        Assert.Equal(0, Model().GetScore());
        Do("click UI/GamePreStartCanvas/Exit");
        Do("click UI/ExitCanvas/Yes");
        Run(2f);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    // Three misses end a run; the revive offer is declined.
    void Lose(int caught)
    {
        for (int i = 0; i < caught; i++)
            Throw("Player/Catcher");
        for (int i = 0; i < 3; i++)
            Throw("Killer");
        // The 2 s run lets the revive offer appear before it is declined.
        Run(2f);
        Do("click UI/PreGameOverCanvas/Decline");
    }

    [Fact]
    public void CatchGameOver_BestKeptAcrossRunsAndReported()
    {
        Play();
        Lose(3);
        // The game over texts put the label and the number on two lines.
        Assert.Equal("Текущий\n3", Text("UI/GameOverCanvas/Score"));
        Assert.Equal("Лучший\n3", Text("UI/GameOverCanvas/Best"));
        Do("click UI/GameOverCanvas/Leaderboard");
        // The last log line that starts with Leaderboard must show rank 1 with score 3 after the
        // board id and the player name.
        Assert.Matches(@"^Leaderboard \S+: 1\. .* 3$", log.ToString().Split('\n').Last(l => l.StartsWith("Leaderboard ")).TrimEnd());

        Do("click UI/GameOverCanvas/Restart");
        Run(2f);
        Do("click UI/GamePreStartCanvas/Start");
        Run(13f);
        // The second run scores 1 while Best keeps 3, so a lower score does not overwrite the
        // best.
        Lose(1);
        Assert.Equal("Текущий\n1", Text("UI/GameOverCanvas/Score"));
        Assert.Equal("Лучший\n3", Text("UI/GameOverCanvas/Best"));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void CatchRevive_OfferAdOneLifeClearedFieldCountdown()
    {
        Play();
        Throw("Killer");
        Throw("Killer");
        // An extra bottle is spawned and left falling before the third miss, so one score item is
        // still active when the offer comes up.
        Do("touch BottleSpawner Pools/Pilferer/Pilferer(Clone)/Bottle");
        Throw("Killer");
        Assert.Equal(1, Active("Pools/ScoreItems"));
        Run(2f);
        // Two seconds later the offer counts this as the first of three revives.
        Assert.Equal("1 из 3", Text("UI/PreGameOverCanvas/Times"));

        // Watching grants one life, clears the falling bottle and leaves two lost-life marks. The
        // state stays PreGameOver through a 3.5 s countdown, after which catches score again.
        Do("click UI/PreGameOverCanvas/Watch");
        Assert.Equal(1, Model().GetLivesAmount());
        Assert.Equal(0, Active("Pools/ScoreItems"));
        Assert.Equal(2, Active("UI/GamePlayCanvas/Lives"));
        Assert.Equal(GameState.PreGameOver, Model().GetState());
        Run(3.5f);
        Throw("Player/Catcher");
        Assert.Equal("0001", Text("UI/GamePlayCanvas/Score"));

        // With one life, a single miss ends the run again and the counter moves to 2 of 3.
        Throw("Killer");
        Run(2f);
        Assert.Equal("2 из 3", Text("UI/PreGameOverCanvas/Times"));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void SoundAndMusicButtons_ToggleWithLabels()
    {
        Play();
        Do("click UI/GamePlayCanvas/Pause");
        Assert.Equal("Музыка вкл.", Text("UI/GamePauseCanvas/Music/Label"));
        Assert.Equal("Звуки вкл.", Text("UI/GamePauseCanvas/Sound/Label"));
        // Each button switches its label between on and off and sets the matching global volume of
        // the sound library to 0 or back to 1.
        Do("click UI/GamePauseCanvas/Music");
        Do("click UI/GamePauseCanvas/Sound");
        Assert.Equal("Музыка выкл.", Text("UI/GamePauseCanvas/Music/Label"));
        Assert.Equal("Звуки выкл.", Text("UI/GamePauseCanvas/Sound/Label"));
        Assert.Equal(0f, EazyTools.SoundManager.SoundManager.globalMusicVolume);
        Assert.Equal(0f, EazyTools.SoundManager.SoundManager.globalSoundsVolume);
        Do("click UI/GamePauseCanvas/Music");
        Do("click UI/GamePauseCanvas/Sound");
        Assert.Equal("Музыка вкл.", Text("UI/GamePauseCanvas/Music/Label"));
        Assert.Equal(1f, EazyTools.SoundManager.SoundManager.globalSoundsVolume);

        // A playing sound of the given type is paused, or stopped.
        GameSoundManager sound = Find("GameSoundManager").GetComponent<GameSoundManager>();
        // AudioControls is indexed by the integer value of the sound type.
        AudioControls collected = sound.AudioControls[(int)GameSoundManager.SoundAssetType.Collected];
        sound.PlaySoundFx(GameSoundManager.SoundAssetType.Collected);
        sound.Pause(GameSoundManager.SoundAssetType.Collected);
        Assert.True(collected.audio.paused);
        sound.PlaySoundFx(GameSoundManager.SoundAssetType.Collected);
        sound.Stop(GameSoundManager.SoundAssetType.Collected);
        // Pause is checked at once, but Stop only after a 0.1 s run.
        Run(0.1f);
        Assert.False(collected.audio.playing);
    }

    [Fact]
    public void SpawnManager_RoutesByNameEnablesAndDisables()
    {
        Play();
        GameController game = Object.FindObjectOfType<GameController>();
        SpawnerImpl pilferers = Find("PilfererSpawner").GetComponent<SpawnerImpl>(), rats = Find("RatSpawner").GetComponent<SpawnerImpl>();
        // A fresh manager on a new object is given the scene's pilferer and rat spawners.
        SpawnManagerImpl manager = new GameObject("SpawnManager").AddComponent<SpawnManagerImpl>();
        manager.AddSpawner(pilferers, game);
        manager.AddSpawner(rats, game);
        // The rat spawner reports a 10 s duration and cannot spawn yet.
        Assert.Equal(10f, manager.GetSpawnDuration(rats));
        Assert.False(manager.CanSpawn(rats));

        // With every spawner off, the pool keeps its size for 5 s, yet SpawnObject by name still
        // places one pilferer at the given point.
        manager.DisableAllSpawners();
        Assert.False(manager.IsEnabledSpawner(pilferers));
        int count = Find("Pools/Pilferer").transform.childCount;
        Run(5f);
        Assert.Equal(count, Find("Pools/Pilferer").transform.childCount);
        manager.SpawnObject("Pilferer", Find("SpawnPoints/BottomLeft").transform);
        Run(0.1f);
        Assert.Equal(count + 1, Find("Pools/Pilferer").transform.childCount);

        // Once enabled again, the pilferer spawner adds more pilferers within 3 s. Once removed,
        // its name is no longer known and SpawnObject throws KeyNotFoundException.
        manager.EnableSpawner(pilferers);
        Run(3f);
        Assert.True(Find("Pools/Pilferer").transform.childCount > count + 1);
        manager.RemoveSpawner(pilferers);
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => manager.SpawnObject("Pilferer", null));
    }
}
