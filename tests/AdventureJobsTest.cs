/*
 * Drives the Adventure scene end to end through the host's scripted input and checks what a player
 * would see: control mode, subtitles, hero position, inventory and saved games. AdventureTest
 * supplies the shared handles and Queue, which lets a test push scripted actions straight onto the
 * manager's list. Taps are given in screen pixels; with the cameras at x 0, a tap at 1000 200
 * lands at world (3.6, -1.6), and the expected positions below follow from that mapping. Most
 * tests call Play first, so they begin in Full control after the entry phrase has ended.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the adventure's tests share: the manager, the hero and a way to queue scripted actions.
public abstract class AdventureTest : HostTest
{
    /// <summary>
    /// Both handles are looked up on every read rather than kept, so they still point at live
    /// objects after a test starts the scene again.
    /// </summary>
    protected static GameplayManager Manager { get { return Find("GameplayManager").GetComponent<GameplayManager>(); } }
    protected static Transform Hero { get { return Find("Borodach_prefab").transform; } }

    /// <summary>
    /// Actions go to the end of actionsList, behind anything already queued, in the order given.
    /// ExecVM is called once, after all of them are in.
    /// </summary>
    protected static void Queue(params SMAction[] actions)
    {
        foreach (SMAction action in actions)
            Manager.actionsList.AddLast(action);
        Manager.ExecVM();
    }
}

// The adventure as a player runs it. Screen = world * 100 around the cameras (x) and y 0.
public class AdventureJobsTest : AdventureTest
{
    /// <summary>
    /// Null while the subtitle panel is inactive in the hierarchy, so an assertion can tell no
    /// subtitle apart from an empty label.
    /// </summary>
    static string Subtitle { get { return Find("GamePlayCanvas/GamePlay/subtitle").activeInHierarchy ? Find("GamePlayCanvas/GamePlay/subtitle/subtitleLabel").GetComponent<Text>().text : null; } }

    // a new game, past its entry phrase
    void Play()
    {
        // Three seconds cover the entry phrase, and the tests that follow expect Full control
        // straight after.
        Start("Adventure");
        Run(3f);
    }

    [Fact]
    public void AdventureStart_SplashPauseAdThenNewGameMutedOrContinue()
    {
        Start();
        SylaVio.Common.Instance.GetSceneManager().LoadScene("Adventure", true);
        // Loading with the second argument true goes through the splash. At 0.1 s control is still
        // Pause and no rewarded-video callback is logged; by 0.6 s the callback is logged and the
        // entry phrase runs in Mute with the inventory button disabled.
        Run(0.1f);
        Assert.Equal(ControlTypes.Pause, Manager.currentControl);
        Assert.DoesNotContain("onRewardedVideoShown", log.ToString());
        Run(0.5f);
        Assert.Contains("onRewardedVideoShown", log.ToString());
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.Equal("Так. С чего бы начать?", Subtitle);
        Assert.False(Find("GamePlayCanvas/InventoryBttn_GO").GetComponent<Button>().interactable);
        // A tap during Mute is dropped: three seconds later control is Full, but the hero still
        // stands at its start point (0, -2.5, 0).
        Do("tap 1000 200");
        Run(3f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Assert.Null(Subtitle);
        Assert.Equal(new Vector3(0f, -2.5f, 0f), Hero.position);

        // This tap walks the hero to x 3.6. Leaving through the home button and loading again must
        // continue that game, in Full control with music playing and the hero back at x 3.6.
        Do("tap 1000 200");
        Run(2f);
        Do("click GamePlayCanvas/HomeBttn_GO");
        Run(1f);
        Assert.Equal("MenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        SylaVio.Common.Instance.GetSceneManager().LoadScene("Adventure", true);
        Run(1f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Assert.Null(Subtitle);
        Assert.True(Find("GameplayManager").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(3.6f, Hero.position.x, 2);
    }

    [Fact]
    public void ScriptedActions_RunInOrderAndWait()
    {
        Play();
        // A bare object serves as the move target; AMoveTo is expected to match both its position
        // and its 90 degree yaw.
        Transform spot = new GameObject("spot").transform;
        spot.position = new Vector3(-2f, -1.5f, 1f);
        spot.rotation = Quaternion.Euler(0f, 90f, 0f);
        // The six actions run one after another. At 0.5 s the hero is still walking, so there is
        // no subtitle yet. By 2 s it stands on the spot and says phrase 1, and the rag is held
        // back until that talk ends. The one-second wait then keeps Mute until about 5 s.
        Queue(new ATakeControl(), new AMoveTo(Hero.GetComponent<Walking>(), spot), new ATalk(Hero.GetComponent<Character>(), 1),
            new AAddItem { itemName = "rag" }, new AWait { waitTime = 1f }, new AReturnControl());
        Run(0.5f);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.Null(Subtitle);
        Run(1.5f);
        Assert.Equal(spot.position, Hero.position);
        Assert.Equal(90f, Hero.eulerAngles.y, 1);
        Assert.Equal("Хм.", Subtitle);
        Assert.Empty(Manager.ItemsInInventory);
        Run(2f);
        Assert.Equal(new[] { "rag" }, Manager.ItemsInInventory);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Run(1f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
    }

    [Fact]
    public void SubtitlesAndSkip()
    {
        Play();
        // The screen centre, world (0, -1.6), hits a zone that starts a phrase, so a subtitle is
        // up 0.1 s later.
        Do("tap 640 200");
        Run(0.1f);
        Assert.NotNull(Subtitle);
        AudioSource voice = Hero.GetComponent<AudioSource>();
        // A skip 0.1 s into the phrase does not cut the voice at once: it still plays 0.5 s later
        // and has stopped by 1.1 s. By then the subtitle and the skip button are gone and control
        // is Full.
        Do("click GamePlayCanvas/GamePlay/skipSubtitleButton");
        Run(0.5f);
        Assert.True(voice.isPlaying);
        Run(0.6f);
        Assert.False(voice.isPlaying);
        Assert.Null(Subtitle);
        Assert.False(Find("GamePlayCanvas/GamePlay/skipSubtitleButton").activeSelf);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);

        // With subtitles off, the phrase still plays and the skip button still shows; only the
        // subtitle stays hidden.
        Find("config").GetComponent<Config>().GetGameSettings().SubtitleEnable = false;
        Do("tap 640 200");
        Run(0.1f);
        Assert.True(voice.isPlaying);
        Assert.Null(Subtitle);
        Assert.True(Find("GamePlayCanvas/GamePlay/skipSubtitleButton").activeSelf);
    }

    [Fact]
    public void Walk_GroundTapScaleShadowCamera()
    {
        Play();
        // There the hero ends at z 1 and scale 0.86, with its shadow 0.6 higher at the same scale,
        // and the cameras centre on it. Positions are compared through Vector3.ToString, which
        // rounds the components.
        Do("tap 1000 200");
        Run(2f);
        Assert.Equal(new Vector3(3.6f, -1.6f, 1f).ToString(), Hero.position.ToString());
        Assert.Equal(0.86f, Hero.localScale.x, 2);
        Transform shadow = Find("Borodach_shadow").transform;
        Assert.Equal(new Vector3(3.6f, -1f, 1f).ToString(), shadow.position.ToString());
        Assert.Equal(Hero.localScale, shadow.localScale);
        Assert.Equal(3.6f, Find("Cameras").transform.position.x, 2);
        // With the cameras at 3.6, screen x 1280 is world 3.6 + 6.4 = 10. The hero reaches it, but
        // the cameras stop at 8.6, the right-hand counterpart of the -8.6 limit that
        // CameraClamp_FollowsHeroInsideTheLevelOnly meets on the left.
        Do("tap 1280 200");
        Run(3f);
        Assert.Equal(10f, Hero.position.x, 2);
        Assert.Equal(8.6f, Find("Cameras").transform.position.x, 2);
    }

    [Fact]
    public void ZoneTapRunsHandler()
    {
        Play();
        // The left tap, world (-5, -0.5), and the centre tap both hit zones. Each must mute
        // control with a subtitle and give control back within 3.6 s, and the hero must not move,
        // because the zone's handler runs instead of a walk.
        foreach (string tap in new[] { "tap 140 310", "tap 640 200" })
        {
            Do(tap);
            Run(0.1f);
            Assert.Equal(ControlTypes.Mute, Manager.currentControl);
            Assert.NotNull(Subtitle);
            Run(3.5f);
            Assert.Equal(ControlTypes.Full, Manager.currentControl);
            Assert.Equal(new Vector3(0f, -2.5f, 0f), Hero.position);
        }
    }

    [Fact]
    public void Inventory_OpenPickDropClose()
    {
        Play();
        Queue(new AAddItem { itemName = "rag" });
        Run(0.1f);
        GameObject inventory = Find("Cameras/Camera_2d_Front/Inventory");
        // Opening the inventory switches control to Inventory and hides the button that opened it.
        Do("click GamePlayCanvas/InventoryBttn_GO");
        Assert.True(inventory.activeSelf);
        Assert.Equal(ControlTypes.Inventory, Manager.currentControl);
        Assert.False(Find("GamePlayCanvas/InventoryBttn_GO").activeSelf);
        // A press at 540 360, world (-1, 0) with the cameras at 0, picks up the rag: the panel
        // closes and the rag_selected copy follows the drag.
        Do("press 540 360");
        Assert.False(inventory.activeSelf);
        GameObject dragged = Find("Cameras/Camera_2d_Front/SelectedItemBackground/SelectedItemPlaceholder/rag_selected");
        Assert.True(dragged.activeSelf);
        // Releasing over the zone at 140 310 drops the item there. This hides the dragged copy and
        // starts that zone's phrase in Mute.
        Do("release 140 310");
        Run(0.1f);
        Assert.False(dragged.activeSelf);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.NotNull(Subtitle);
        Run(3.5f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);

        Do("click GamePlayCanvas/InventoryBttn_GO");
        // A tap while the inventory is open only closes it; the hero does not walk to the tapped
        // point.
        Do("tap 1000 200");
        Run(1f);
        Assert.False(inventory.activeSelf);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Assert.Equal(new Vector3(0f, -2.5f, 0f), Hero.position);
    }

    [Fact]
    public void SaveAndContinue_PauseQuitRestartOldVersion()
    {
        Play();
        Queue(new AAddItem { itemName = "mobile" });
        Do("tap 1000 200");
        Run(2f);
        // Pause and quit each write the SavedGame key; deleting the key between them shows that
        // quit writes it on its own.
        Do("pause");
        Assert.True(PlayerPrefs.HasKey("SavedGame"));
        PlayerPrefs.DeleteKey("SavedGame");
        Do("quit");
        Assert.True(PlayerPrefs.HasKey("SavedGame"));

        // With a save present, starting the scene continues at once in Full control with no entry
        // phrase, and restores the position, the items and each item's slot in the inventory.
        Start("Adventure");
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Assert.Equal(3.6f, Hero.position.x, 2);
        Assert.Equal(new[] { "mobile" }, Manager.ItemsInInventory);
        Assert.True(Find("Cameras/Camera_2d_Front/Inventory/mobile").activeSelf);

        // A stored BuildVersion of 8 against the current 9 makes the save stale: the mismatch is
        // logged and a new game starts with the entry phrase at the start point.
        PlayerPrefs.SetString("GameSettings", "{\"BuildVersion\":8}");
        Start("Adventure");
        Assert.Contains("Saved version: 8 current: 9", log.ToString());
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.Equal("Так. С чего бы начать?", Subtitle);
        Assert.Equal(new Vector3(0f, -2.5f, 0f), Hero.position);
    }

    [Fact]
    public void Idle_SpecialIdleAfterAfkThreshold()
    {
        Play();
        Animator animator = Hero.GetComponent<Animator>();
        float idle = 0f;
        // Steps one host frame at a time, counting the seconds, until the special idle state plays
        // or 20 s pass. The special idle is expected between 9 and 16 s without input, with the
        // hero turned to yaw 180, and plain idle is back 1.1 s later.
        for (; idle < 20f && !animator.GetCurrentAnimatorStateInfo(0).IsName("sp_idle"); idle += Host.FrameTime)
            Run(Host.FrameTime);
        Assert.InRange(idle, 9f, 16f);
        Assert.Equal(180f, Hero.eulerAngles.y, 1);
        Run(1.1f);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("idle"));
    }

    [Fact]
    public void Birds_ScaredThenLandAgain()
    {
        Play();
        LandingSpotController birds = Find("LandingSpotController_home").GetComponent<LandingSpotController>();
        Collider2D zone = Find("golubi_az").GetComponent<Collider2D>();
        // The hero entering the trigger scares the birds: they take off, their tap zone turns off
        // and the scare clip is loaded. After the hero leaves, the birds are still away at 1.9 s
        // and have landed by 4 s, which turns the zone back on.
        Do("touch Borodach_prefab GameStatic/BirdsTrigger");
        Assert.False(birds.landed);
        Assert.False(zone.enabled);
        Assert.Equal("birdsScare", Find("BirdsAudio_go").GetComponent<AudioSource>().clip.name);
        Do("leave Borodach_prefab GameStatic/BirdsTrigger");
        Run(1.9f);
        Assert.False(birds.landed);
        Run(2.1f);
        Assert.True(birds.landed);
        Assert.True(zone.enabled);
    }

    [Fact]
    public void AnimationEvents()
    {
        Play();
        AudioSource main = Hero.GetComponent<AudioSource>();
        // Each send names an event method, with an optional argument, on the given object, as an
        // animation event would.
        Do("send Borodach_prefab Footstep2");
        Assert.Equal("step2", main.clip.name);
        Assert.True(main.isPlaying);
        // The clip plays on a separate temporary source named One shot audio with clip sound5, not
        // on the hero's own source.
        Do("send Borodach_prefab PlayAudioClip 5");
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.name == "One shot audio" && s.clip.name == "sound5");
        Do("send Borodach_prefab PlaySprayparticleParitcle 1");
        Do("send Borodach_prefab PlayStarsParitcle");
        Assert.True(Hero.GetComponentsInChildren<ParticleSystem>().All(p => p.isPlaying));
        Do("send musorka_parent_offset/musorka PlayPuffParitcle");
        Assert.True(Find("musorka_parent_offset/musorka/puff").GetComponent<ParticleSystem>().isPlaying);
        // PrigokVLuju must show the car's dirt and switch the hero's source to sound2.
        Do("send Borodach_prefab PrigokVLuju");
        Assert.True(Find("GameStatic/car/dirt").activeSelf);
        Assert.Equal("sound2", main.clip.name);
        // The two cap renderers always toggle opposite each other: Show enables the one on the
        // head and disables the one in hand, and Hide does the reverse.
        Do("send Borodach_prefab ShowFurajkaNaGolove");
        Assert.True(Find("Borodach_prefab/furajka_na_golove").GetComponent<Renderer>().enabled);
        Assert.False(Find("Borodach_prefab/furajka_v_rykah").GetComponent<Renderer>().enabled);
        Do("send Borodach_prefab HideFurajkaNaGolove");
        Assert.False(Find("Borodach_prefab/furajka_na_golove").GetComponent<Renderer>().enabled);
        Assert.True(Find("Borodach_prefab/furajka_v_rykah").GetComponent<Renderer>().enabled);
    }
}
