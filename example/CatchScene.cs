// Builds the scene as its scene file would hold it.
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using SylaVio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CatchScene
{
    // Layers: what falls (the Killer's), rats (the Jumper's) and the ground rats run on.
    const int ItemsLayer = 8, RatsLayer = 9, GroundLayer = 11;

    /// <summary>
    /// The order of construction matters. The sound manager comes first because the player, the
    /// game and every button made by Button take it, and spawners name pools by string, so the
    /// pools can follow them.
    /// </summary>
    public static void Build()
    {
        GameSoundManager sound = Make.Add<GameSoundManager>("GameSoundManager");
        sound.musicAudioControl = new SampleBaseControls { startClip = Make.Clip("MusicStart", 5f), loopClip = Make.Clip("MusicLoop", 20f), stopClip = Make.Clip("MusicStop", 3f) };
        // This makes one control per SoundAssetType name. Enum.GetNames returns names ordered by
        // value, so for an enum numbered from 0, the control at index i belongs to value i.
        sound.AudioControls = System.Enum.GetNames(typeof(GameSoundManager.SoundAssetType)).Select(n => Control(Make.Clip(n, 1f))).ToArray();
        // The Replic clips and the GameOverReplic clips each become a separate control array.
        sound.GameReplicsAudioControls = Make.Clips("Replic", 3, 2f).Select(Control).ToArray();
        sound.GameOverReplicsAudioControls = Make.Clips("GameOverReplic", 2, 2f).Select(Control).ToArray();

        Make.Add<PalichView>("Palich").gameObject.AddComponent<Animator>();

        // Made before GameController: its Start pauses the player, whose Start gets the Animator.
        PlayerController player = Make.Add<PlayerController>("Player");
        player.gameObject.AddComponent<Animator>();
        player.soundManager = sound;
        player.particlesObject = Make.Add<ParticleSystem>("Particles", player.transform).gameObject;
        // The particle object starts hidden.
        player.particlesObject.SetActive(false);

        GameController game = Make.Add<GameController>("GameController");
        game.soundManager = sound;
        game.playerController = player;
        game.initialLeaderBoard = LeaderboardType.BeardyCatchTheBottle;

        ScoreCatcher catcher = Make.Add<ScoreCatcher>("Catcher", player.transform);
        catcher.GetComponent<BoxCollider2D>().isTrigger = true;
        catcher.listenerObject = new[] { game.gameObject, player.gameObject };

        Transform ui = Make.Object("UI").transform;
        // Only the pre-start and play canvases start active. The pause, game-over, pre-game-over
        // and exit canvases start hidden.
        Transform preStart = Canvas("GamePreStartCanvas", ui, true), play = Canvas("GamePlayCanvas", ui, true), pause = Canvas("GamePauseCanvas", ui, false),
            over = Canvas("GameOverCanvas", ui, false), preOver = Canvas("PreGameOverCanvas", ui, false), exit = Canvas("ExitCanvas", ui, false);
        game.gamePreStartCanvas = preStart.gameObject;
        game.gamePlayCanvas = play.gameObject;
        game.gamePauseCanvas = pause.gameObject;
        game.gameOverCanvas = over.gameObject;
        game.preGameOverCanvas = preOver.gameObject;
        game.exitCanvas = exit.gameObject;

        // The local Button helper adds the click sound before the action, so a click plays the
        // sound first.
        Button("Start", preStart, sound, game.SetStartGame);
        Button("Exit", preStart, sound, game.ShowExit);

        // Found by GameController.Start after it hides the canvases, so it sits outside them.
        GamePlayView playView = ui.gameObject.AddComponent<GamePlayView>();
        playView.scoreText = Make.Label("Score", play);
        playView.liveContainer = Make.Object("Lives", play);
        // This makes three life objects, Live0 to Live2, under Lives.
        playView.livesSprites = Enumerable.Range(0, 3).Select(i => Make.Object("Live" + i, playView.liveContainer.transform)).ToArray();
        // The four move buttons use Make.Button directly, so unlike buttons made by Button they
        // get no click sound.
        Make.Button("TopRight", play, player.MoveToTopRightAction);
        Make.Button("TopLeft", play, player.MoveToTopLeftAction);
        Make.Button("BottomRight", play, player.MoveToBottomRightAction);
        Make.Button("BottomLeft", play, player.MoveToBottomLeftAction);
        Button("Pause", play, sound, game.SetGamePause);

        Button("Resume", pause, sound, game.SetResumeGame);
        Button("Restart", pause, sound, game.RestartLevel);
        Button("Exit", pause, sound, game.ShowExit);
        // Music and Sound get no action from Button. Their ToggleState is added afterwards, so it
        // runs after the click sound.
        MusicButton music = Button("Music", pause, sound).gameObject.AddComponent<MusicButton>();
        music.soundManager = sound;
        music.label = Make.Label("Label", music.transform);
        music.GetComponent<Button>().onClick.AddListener(music.ToggleState);
        SoundButton sfx = Button("Sound", pause, sound).gameObject.AddComponent<SoundButton>();
        sfx.soundManager = sound;
        sfx.label = Make.Label("Label", sfx.transform);
        sfx.GetComponent<Button>().onClick.AddListener(sfx.ToggleState);

        GameOverView overView = over.gameObject.AddComponent<GameOverView>();
        overView.scoreReaderObject = game.gameObject;
        overView.leadersObject = Make.Object("Leaders", over);
        overView.scoreLabel = Make.Label("Score", over);
        overView.bestscoreLabel = Make.Label("Best", over);
        Button("Leaderboard", over, sound, overView.ShowLeaders);
        Button("Restart", over, sound, game.RestartLevel);
        Button("Exit", over, sound, game.ShowExit);

        PreGameOverView preOverView = preOver.gameObject.AddComponent<PreGameOverView>();
        preOverView.ressurectDelegateGO = game.gameObject;
        preOverView.timesLabel = Make.Label("Times", preOver);
        Button("Watch", preOver, sound, game.WatchCommercialVideo);
        Button("Decline", preOver, sound, game.SetGameOver);

        Button("Yes", exit, sound, game.Exit);
        Button("No", exit, sound, game.CancelExit);

        // Pilferers throw a bottle or litter down a chute; its end spawns the falling item.
        Transform points = Make.Object("SpawnPoints").transform;
        // Through Point, the right points get x scale 1 and the left ones -1; for example, TopLeft
        // at (-3, 2) gets a scale of (-1, 1, 1).
        Transform topRight = Point("TopRight", points, 3f, 2f), topLeft = Point("TopLeft", points, -3f, 2f),
            bottomRight = Point("BottomRight", points, 3f, 0f), bottomLeft = Point("BottomLeft", points, -3f, 0f);
        // TopRight serves as both the first spawn point and the top-right point.
        game.firstSpawnTransform = topRight;
        game.topRightSpawnPoint = topRight;
        // Each prefabName is the poolName of a pool built below: Pilferer, RatPool and Bird here,
        // and ScoreItems and Litter for the chute ends. Pilferers get two frequency values while
        // the others get one. Rats use only the bottom points, and birds use two points at (±5,
        // 4).
        Spawner("PilfererSpawner", "Pilferer", game, new List<float> { 3f, 1f }, topRight, topLeft, bottomRight, bottomLeft);
        Spawner("RatSpawner", "RatPool", game, new List<float> { 1f }, bottomRight, bottomLeft);
        Spawner("BirdSpawner", "Bird", game, new List<float> { 1f }, Point("BirdRight", points, 5f, 4f), Point("BirdLeft", points, -5f, 4f));
        // The forTag values, Bottle and Litter, are the tags Pilferer gives to its thrown child,
        // so each chute end is keyed to one kind of pilferer.
        ChuteEnd("BottleSpawner", "ScoreItems", "Bottle", game);
        ChuteEnd("LitterSpawner", "Litter", "Litter", game);

        Transform pools = Make.Object("Pools").transform;
        // The Pilferer pool holds both prefabs: one whose thrown child is a Bottle and one whose
        // child is Litter.
        Pool("Pilferer", pools, Pilferer("Pilferer", "Bottle"), Pilferer("LitterPilferer", "Litter"));
        Pool("ScoreItems", pools, Item<ScoreItem>("Bottle"));
        Pool("Litter", pools, Item<LitterItem>("Litter"));
        Pool("Bird", pools, Item<BirdItem>("Bird"));
        Pool("RatPool", pools, Rat());

        Killer killer = Make.Add<Killer>("Killer");
        killer.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        killer.damageable = game.gameObject;
        // 1 << ItemsLayer is 256, a mask with only layer 8 set. The Jumper's mask below is 512,
        // with only layer 9.
        killer.interactLayer = 1 << ItemsLayer;
        Jumper jumper = Make.Add<Jumper>("Jumper");
        jumper.gameObject.AddComponent<BoxCollider2D>();
        jumper.interactLayer = 1 << RatsLayer;
        // Centred at y -1 with size 20×1, the ground covers x -10..10 and y -1.5..-0.5, so the
        // bottom spawn points at y 0 sit half a unit above its top.
        BoxCollider2D ground = Make.Add<BoxCollider2D>("Ground");
        ground.gameObject.layer = GroundLayer;
        ground.transform.position = new Vector3(0f, -1f, 0f);
        ground.size = new Vector2(20f, 1f);
    }

    static AudioControls Control(AudioClip clip)
    {
        return new AudioControls { audioclip = clip };
    }

    /// <summary>
    /// The canvas component is added before the active state is set, so the hidden canvases still
    /// carry it.
    /// </summary>
    static Transform Canvas(string name, Transform parent, bool active)
    {
        GameObject canvas = Make.Object(name, parent);
        canvas.AddComponent<Canvas>();
        canvas.SetActive(active);
        return canvas.transform;
    }

    /// <summary>
    /// Every button made here plays the click sound. When onClick is given it is added after the
    /// sound, so it runs second; without it, the caller wires its own listener.
    /// </summary>
    static Button Button(string name, Transform parent, GameSoundManager sound, UnityAction onClick = null)
    {
        Button button = Make.Button(name, parent, sound.PlayButtonClick);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    // Left points are mirrored: what spawns there takes the sign of their scale.
    static Transform Point(string name, Transform parent, float x, float y)
    {
        Transform point = Make.Object(name, parent).transform;
        point.position = new Vector3(x, y, 0f);
        // Mathf.Sign gives 1 for 3 and -1 for -3, so only the sign of x reaches the scale, never
        // its size.
        point.localScale = new Vector3(Mathf.Sign(x), 1f, 1f);
        return point;
    }

    static void Spawner(string name, string prefabName, GameController game, List<float> frequencies, params Transform[] points)
    {
        SpawnerImpl spawner = Make.Add<SpawnerImpl>(name);
        spawner.listener = game.gameObject;
        spawner.prefabName = prefabName;
        spawner.frequencies = frequencies;
        spawner.spawnPoints = points;
        // Each point gets a value of 1, so four points give {1, 1, 1, 1}.
        spawner.pointsFrequencies = points.Select(p => 1f).ToList();
    }

    static void ChuteEnd(string name, string prefabName, string tag, GameController game)
    {
        TriggerSpawner spawner = Make.Add<TriggerSpawner>(name);
        // The chute end has a trigger collider, and its forTag list holds a single tag.
        spawner.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        spawner.listener = game.gameObject;
        spawner.prefabName = prefabName;
        spawner.forTag = new List<string> { tag };
    }

    static void Pool(string name, Transform parent, params GameObject[] prefabs)
    {
        SpawnPool pool = Make.Add<SpawnPool>(name, parent);
        pool.poolName = name;
        // Each prefab becomes its own PrefabPool inside one SpawnPool, whose poolName is the same
        // string as its object name.
        foreach (GameObject prefab in prefabs)
            pool._perPrefabPoolOptions.Add(new PrefabPool(prefab.transform));
    }

    static GameObject Pilferer(string name, string throws)
    {
        GameObject pilferer = Make.Object(name);
        pilferer.AddComponent<Animator>();
        GameObject thrown = Make.Object(throws, pilferer.transform);
        thrown.tag = throws;
        thrown.AddComponent<BoxCollider2D>();
        // The thrown child carries a BoxCollider2D and a tag that is the same string as its name.
        return Engine.Asset(pilferer);
    }

    static GameObject Item<T>(string name) where T : BaseItem
    {
        GameObject item = Make.Object(name);
        // Items go on ItemsLayer, the one layer in the Killer's mask.
        item.layer = ItemsLayer;
        item.AddComponent<T>();
        item.AddComponent<Animator>();
        item.AddComponent<BoxCollider2D>();
        item.AddComponent<Rigidbody2D>();
        return Engine.Asset(item);
    }

    static GameObject Rat()
    {
        Rat rat = Make.Add<Rat>("Rat");
        rat.gameObject.layer = RatsLayer;
        rat.animator = rat.gameObject.AddComponent<Animator>();
        rat.rigidbody2d = rat.gameObject.AddComponent<Rigidbody2D>();
        rat.gameObject.AddComponent<BoxCollider2D>();
        rat.groundTransform = Make.Object("GroundCheck", rat.transform).transform;
        // GroundCheck sits 0.5 below the rat's centre, which is the bottom edge of a default 1×1
        // BoxCollider2D.
        rat.groundTransform.localPosition = new Vector3(0f, -0.5f, 0f);
        // The mask is 2048, with only layer 11 set, the layer Build gives the Ground collider.
        rat.groundLayer = 1 << GroundLayer;
        // These three vectors are given per axis: moveForce has only an x part, jumpForce is 1
        // along x and 5 along y, and maxVelocity is 2 and 5.
        rat.moveForce = new Vector2(0.2f, 0f);
        rat.jumpForce = new Vector2(1f, 5f);
        rat.maxVelocity = new Vector2(2f, 5f);
        return Engine.Asset(rat.gameObject);
    }
}
