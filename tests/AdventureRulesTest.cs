/*
 * Checks, one rule at a time, the mechanics under the adventure jobs: which queued actions finish
 * at once and which hold the queue, how skips are gated, how TakeControl and ReturnControl nest,
 * when saving is refused, where the cameras stop and how the hero's scale follows its height.
 * xUnit builds a new instance for each test, so the constructor starts a fresh game for every one
 * and lets the entry phrase end. Each test therefore begins in Full control with the hero at (0,
 * -2.5, 0).
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the adventure jobs rest on: the action queue, skipping, the control stack, saving,
// camera clamping and scaling by height.
public class AdventureRulesTest : AdventureTest
{
    public AdventureRulesTest()
    {
        Start("Adventure");
        Run(3f);
    }

    static Character Borodach { get { return Hero.GetComponent<Character>(); } }
    static Walking Walker { get { return Hero.GetComponent<Walking>(); } }

    [Fact]
    public void ActionQueue_InstantKindsRunAtOnce_TimedOnesLater_FullTimeAnimWaits()
    {
        Animator animator = Hero.GetComponent<Animator>();
        Renderer item = Find("Borodach_prefab/item_in_hand").GetComponent<Renderer>();
        Collider2D zone = Find("golubi_az").GetComponent<Collider2D>();
        GameObject carState = new GameObject("carState");
        // All thirteen actions are queued at once. By 0.1 s every instant kind has taken effect,
        // the rag has been added and removed again, and the jump is playing. The visibility change
        // and the invoked ShowCarDirt each wait their 0.5 s without holding the queue. The jump is
        // queued to play out in full, so the later Full and save run only once the animator is
        // back in sit, at about 1.2 s.
        Queue(new ASetControl(ControlTypes.Mute), new ASetAnimState { character = Borodach, state_name = "sit", state = true },
            new ASetActiveItem { character = Borodach, item_num = 0 },
            new ASetLevelItemVisibility { levelGameItem = Borodach.Items[0], visibility = true, duration = 0.5f },
            new ASetActiveZoneEnabled { active_zone = zone.GetComponent<ActiveZone>(), state = false },
            new ASetFlag { target = carState, propertyInfo = typeof(GameObject).GetProperty("layer"), flag_value = 1 },
            new AInvokeFunc("ShowCarDirt", 0.5f, Manager.GetComponent<GameplayHandlers>()),
            new AAddItem { itemName = "rag" }, new ARemoveItem { itemName = "rag" }, new AAddItem { itemName = "mobile" },
            new APlayStateAnim(Borodach, "jump", false, true), new ASetControl(ControlTypes.Full), new ASaveGame());
        Run(0.1f);
        Assert.True(animator.GetBool("sit"));
        Assert.Equal(0, Borodach.CurrentItemNum);
        Assert.False(zone.enabled);
        // ASetFlag has written 1 onto the bare carState object through the PropertyInfo of
        // GameObject.layer.
        Assert.Equal(1, carState.layer);
        Assert.Contains("DirtyTheCar", log.ToString());
        Assert.Equal(new[] { "mobile" }, Manager.ItemsInInventory);
        Assert.False(Find("Cameras/Camera_2d_Front/Inventory/rag").activeSelf);
        Assert.True(Find("Cameras/Camera_2d_Front/Inventory/mobile").activeSelf);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("jump"));
        Assert.False(item.enabled);
        Assert.False(Find("GameStatic/car/dirt").activeSelf);
        Run(0.5f);
        Assert.True(item.enabled);
        Assert.True(Find("GameStatic/car/dirt").activeSelf);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        // At 0.6 s the jump still holds the queue, so control is Mute and nothing is saved yet.
        Assert.False(PlayerPrefs.HasKey("SavedGame"));
        Run(0.6f);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("sit"));
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Assert.True(PlayerPrefs.HasKey("SavedGame"));
    }

    [Fact]
    public void ActionQueue_TurnsAndCameraMoveWait_NextActionFlagDoesNot()
    {
        Transform left = new GameObject("left").transform;
        left.position = new Vector3(-5f, -2.5f, 0f);
        // From a yaw near 180, ALookAt towards x -5 turns the hero through 181 to 269 by 0.3 s.
        // ARotateTo identity then carries it through 271 to 359 and on to 0 by 1.2 s.
        // AMoveCameraTo towards x 12 holds the queue until the cameras stop at the 8.6 limit. The
        // talk passed true lets ASetControl(Mute) run as soon as the talk starts, so at 2.7 s the
        // voice plays with control already Mute.
        Queue(new ALookAt { character = Walker, target = left }, new ARotateTo(Walker, Quaternion.identity, false),
            new AMoveCameraTo { destination = new Vector3(12f, 0f, -10f), initialSpeed = 10f, endSpeed = 5f },
            new ATalk(Borodach, 1, true), new ASetControl(ControlTypes.Mute));
        Run(0.3f);
        Assert.InRange(Hero.eulerAngles.y, 181f, 269f);
        Run(0.3f);
        Assert.InRange(Hero.eulerAngles.y, 271f, 359f);
        Run(0.6f);
        Assert.Equal(0f, Mathf.DeltaAngle(0f, Hero.eulerAngles.y), 1);
        // Nothing named New Game Object, the name a GameObject gets when created without one, may
        // remain after the turns.
        Assert.Null(GameObject.Find("New Game Object"));
        Assert.InRange(Find("Cameras").transform.position.x, 0.1f, 8.5f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Run(1.5f);
        Assert.Equal(8.6f, Find("Cameras").transform.position.x, 2);
        Assert.False(Manager.UpdateCamera);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.True(Hero.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Skip_OnlyASkippablePhraseWhileMute_AfterItsFirstSecond()
    {
        // Phrase 0 goes in with both flags false and must not be skippable: a skip at 1.5 s is
        // ignored, and its entry clip still plays at 2.5 s. Phrase 1 has started by 3.2 s. A skip
        // early in it still leaves Mute on 0.7 s later, and control returns by 1.1 s. saidPhrases
        // records 0 from the constructor's entry phrase, then 0 and 1.
        Queue(new ATakeControl(), new ATalk(Borodach, 0, false, false), new ATalk(Borodach, 1), new AReturnControl());
        Run(1.5f);
        Button skip = Find("GamePlayCanvas/GamePlay/skipSubtitleButton").GetComponent<Button>();
        skip.onClick.Invoke();
        Run(1f);
        Assert.Equal("entry", Hero.GetComponent<AudioSource>().clip.name);
        Run(0.7f);
        Assert.Equal("hm", Hero.GetComponent<AudioSource>().clip.name);
        skip.onClick.Invoke();
        Run(0.7f);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Run(0.4f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Assert.Equal(new[] { 0, 0, 1 }, Borodach.saidPhrases);
    }

    [Fact]
    public void ControlStack_NestsAndResetUnwinds_MuteBlocksTapsAndInventory()
    {
        // ReturnControl returns true while an earlier TakeControl is still open and false when the
        // last one is given back; only then is control Full again.
        Manager.TakeControl();
        Manager.TakeControl();
        Assert.True(Manager.ReturnControl());
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.False(Manager.ReturnControl());
        Assert.Equal(ControlTypes.Full, Manager.currentControl);

        Manager.TakeControl();
        Manager.TakeControl();
        // While muted, a ground tap, a zone tap and ShowInventory all do nothing for a second, and
        // the inventory button is reported as not clickable.
        Do("tap 1000 200");
        Do("tap 140 310");
        Manager.ShowInventory();
        Run(1f);
        Assert.Equal(new Vector3(0f, -2.5f, 0f), Hero.position);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
        Assert.False(Find("Cameras/Camera_2d_Front/Inventory").activeSelf);
        Assert.Equal("not clickable: GamePlayCanvas/InventoryBttn_GO", Do("click GamePlayCanvas/InventoryBttn_GO"));
        // One ResetVM call unwinds both takes.
        Manager.ResetVM();
        Assert.Equal(ControlTypes.Full, Manager.currentControl);

        // A reset wait no longer ends the wait queued after it.
        Queue(new AWait { waitTime = 1f }, new ASetControl(ControlTypes.Mute));
        Run(0.5f);
        Manager.ResetVM();
        // The reset one-second wait would have ended at 1 s, inside the new two-second wait.
        // Control is still Full at 1.5 s, and only the new wait sets Mute, by 2.7 s.
        Queue(new AWait { waitTime = 2f }, new ASetControl(ControlTypes.Mute));
        Run(1f);
        Assert.Equal(ControlTypes.Full, Manager.currentControl);
        Run(1.2f);
        Assert.Equal(ControlTypes.Mute, Manager.currentControl);
    }

    [Fact]
    public void Save_OnlyInFullOutsideBlockingStates()
    {
        GameplayHandlers handlers = Manager.GetComponent<GameplayHandlers>();
        // Neither a pause while control is taken nor the home button while arbuzState is
        // DergitPalych may write SavedGame; the key is expected to be absent after both.
        Manager.TakeControl();
        Do("pause");
        Manager.ReturnControl();
        handlers.arbuzState = ArbuzState.DergitPalych;
        Do("click GamePlayCanvas/HomeBttn_GO");
        Assert.False(PlayerPrefs.HasKey("SavedGame"));
        Run(1f);
        Assert.Equal("MenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        SylaVio.Common.Instance.GetSceneManager().LoadScene("Adventure", true);
        // After the reload, a pause 0.2 s in, during the splash, and a quit while prodavshicaState
        // is GoniaetGolybei must not write the key either.
        Run(0.2f);
        Do("pause");
        Run(3.5f);
        Manager.GetComponent<GameplayHandlers>().prodavshicaState = ProdavshicaState.GoniaetGolybei;
        Do("quit");
        Assert.False(PlayerPrefs.HasKey("SavedGame"));
    }

    [Fact]
    public void CameraClamp_FollowsHeroInsideTheLevelOnly()
    {
        // With the cameras at 0, screen x 0 is world -6.4, and the cameras follow the hero there.
        // The second tap reaches -12.8, but the cameras stop at -8.6.
        Do("tap 0 200");
        Run(2f);
        Assert.Equal(-6.4f, Hero.position.x, 2);
        Assert.Equal(-6.4f, Find("Cameras").transform.position.x, 2);
        Do("tap 0 200");
        Run(2f);
        Assert.Equal(-12.8f, Hero.position.x, 2);
        Assert.Equal(-8.6f, Find("Cameras").transform.position.x, 2);
    }

    [Fact]
    public void ScaleByHeight_ClampedOutsideTheRange_ShadowOnlyOverGround()
    {
        Transform shadow = Find("Borodach_shadow").transform;
        // Screen 640 350 maps to world (0, -0.1), where the hero is scaled 0.71, against 0.86 at y
        // -1.6: the higher the hero stands, the smaller it is. The shadow stays at (0, 0, 2) there
        // and when the hero is lifted.
        Do("tap 640 350");
        Run(1f);
        Assert.Equal(0.71f, Hero.localScale.x, 2);
        Assert.Equal(new Vector3(0f, 0f, 2f).ToString(), shadow.position.ToString());
        // The position is set directly so the hero can go past both ends of the range without
        // walking: at y 1 the scale stops at 0.7, and at y -5 it stops at 1.
        Hero.position = new Vector3(0f, 1f, 5f);
        Run(0.1f);
        Assert.Equal(0.7f, Hero.localScale.x, 2);
        Assert.Equal(new Vector3(0f, 0f, 2f).ToString(), shadow.position.ToString());
        Hero.position = new Vector3(0f, -5f, 5f);
        Run(0.1f);
        Assert.Equal(1f, Hero.localScale.x, 2);
        Assert.Equal(Hero.localScale, shadow.localScale);
    }
}
