// Builds the lane-crossing scene as its scene file would hold it, and registers its Resources prefabs.
using PathologicalGames;
using SylaVio;
using SylaVio.CameTheBox;
using UnityEngine;
using UnityEngine.UI;

public static class LaneScene
{
    public static void Build()
    {
        // The player object is tagged Player and given its view, Animator and collider before it
        // becomes the controller's playerPrefab.
        GameObject player = Make.Object("player");
        player.tag = "Player";
        CBPlayerView playerView = player.AddComponent<CBPlayerView>();
        playerView.animator = player.AddComponent<Animator>();
        playerView.collider = player.AddComponent<BoxCollider2D>();
        Engine.Asset(player);

        CBSoundManager sounds = Make.Add<CBSoundManager>("soundManager");
        sounds.musicAudioControl = new SampleBaseControls { startClip = Make.Clip("musicStart", 4f), loopClip = Make.Clip("musicLoop", 30f), stopClip = Make.Clip("musicStop", 2f) };
        // Control i gets names[i], so the order click, step, gameOver, brokenBottle, carCrash is
        // also the index order.
        string[] names = { "click", "step", "gameOver", "brokenBottle", "carCrash" };
        sounds.AudioControls = new AudioControls[names.Length];
        for (int i = 0; i < names.Length; i++)
            sounds.AudioControls[i] = new AudioControls { audioclip = Make.Clip(names[i], 0.5f) };

        CBGameController controller = Make.Add<CBGameController>("gameController");
        // The starting position has x CBConstants.centerField and y 4.
        controller.initialPlayerPosition = new Vector2(CBConstants.centerField, 4);
        controller.playerPrefab = player;
        controller.soundManager = sounds.gameObject;
        controller.initialLeaderBoard = LeaderboardType.BeardyCameTheBottle;

        // Each pool is named for what it spawns; bush and stone share one pool, as do car and
        // truck.
        Pool("grass", Prefab<CBTileView>("grassTile"));
        Pool("roadMiddle", Prefab<CBVehicalTileView>("roadMiddleTile"));
        Pool("roadTop", Prefab<CBVehicalTileView>("roadTopTile"));
        Pool("sidewalk", Prefab<CBVehicalTileView>("sidewalkTile"));
        Pool("StaticGrassEntity", Prefab<CBMapObjectView>("bush"), Prefab<CBMapObjectView>("stone"));
        Pool("StaticNearRoadEntity", Prefab<CBMapObjectView>("fence"));
        // Each vehicle gets a speed range and a millisecond interval range: a car 8 to 12 and 1500
        // to 3000, a truck 6 to 8 and 2000 to 3500, and a walker 2 to 3 and 3000 to 5000.
        Pool("roadPool", Vehicle("car", 8f, 12f, 1500, 3000), Vehicle("truck", 6f, 8f, 2000, 3500));
        Pool("sidewalkPool", Vehicle("walker", 2f, 3f, 3000, 5000));
    }

    static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = Make.Object(name);
        prefab.AddComponent<T>();
        return Engine.Asset(prefab);
    }

    static GameObject Vehicle(string name, float speedFrom, float speedTo, int intervalFrom, int intervalTo)
    {
        GameObject prefab = Make.Object(name);
        prefab.tag = "Vehicle";
        // Every vehicle is tagged Vehicle and has a BoxCollider2D as well as the Rigidbody2D
        // handed to its view.
        prefab.AddComponent<BoxCollider2D>();
        CBVehicleView view = prefab.AddComponent<CBVehicleView>();
        view.animator = prefab.AddComponent<Animator>();
        view.rigidbody2d = prefab.AddComponent<Rigidbody2D>();
        view.speedFrom = speedFrom;
        view.speedTo = speedTo;
        view.intervalMillisecondsFrom = intervalFrom;
        view.intervalMillisecondsTo = intervalTo;
        return Engine.Asset(prefab);
    }

    static void Pool(string name, params GameObject[] prefabs)
    {
        SpawnPool pool = Make.Add<SpawnPool>(name);
        pool.poolName = name;
        foreach (GameObject prefab in prefabs)
            pool._perPrefabPoolOptions.Add(new PrefabPool(prefab.transform));
    }

    /// <summary>
    /// Nothing here is placed in the scene. Each canvas, the follow camera and the borders are
    /// assets registered under their own names.
    /// </summary>
    public static void RegisterResources()
    {
        Transform canvas = Canvas("PreStartCanvas");
        Make.Button("playButton", canvas);

        canvas = Canvas("GamePlayCanvas");
        Make.Button("pauseButton", canvas);
        GameObject swipePanel = Make.Object("swipePanel", canvas);
        swipePanel.AddComponent<Swipe>();
        swipePanel.AddComponent<StateButton>();
        // The score label starts as 0.
        Make.Label("scoreLabel", canvas, "0");

        canvas = Canvas("PauseCanvas");
        Transform panel = Make.Object("Panel", canvas).transform;
        Make.Button("resumeButton", panel);
        Make.Button("restartButton", panel);
        Make.Button("exitButton", panel);
        // PauseCanvas and GameOverCanvas both hold a Panel with restartButton and exitButton, plus
        // an ExitPanel, so a child path only tells them apart when it starts at the canvas.
        ExitPanel(canvas);

        canvas = Canvas("PreGameOverCanvas");
        Make.Button("yesButton", canvas);
        Make.Button("noButton", canvas);
        Make.Label("timesLabel", canvas);

        canvas = Canvas("GameOverCanvas");
        panel = Make.Object("Panel", canvas).transform;
        Make.Button("restartButton", panel);
        Make.Button("exitButton", panel);
        Make.Button("leaderboardButton", panel);
        Make.Label("scoreValue", panel);
        Make.Label("highscoreValue", panel);
        ExitPanel(canvas);

        GameObject camera = Engine.Asset(new GameObject("followCamera"));
        // The camera starts ten units before the z 0 plane, at z -10.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<CBCameraFollow>();
        Engine.RegisterResource("followCamera", camera);

        GameObject borders = Engine.Asset(new GameObject("borders"));
        borders.AddComponent<CBBorderView>();
        Engine.RegisterResource("borders", borders);
    }

    static Transform Canvas(string name)
    {
        GameObject root = Engine.Asset(new GameObject(name));
        root.AddComponent<Canvas>();
        // The resource key is the same string as the canvas name.
        Engine.RegisterResource(name, root);
        return root.transform;
    }

    static void ExitPanel(Transform canvas)
    {
        GameObject exitPanel = Make.Object("ExitPanel", canvas);
        Make.Button("yesButton", exitPanel.transform);
        Make.Button("noButton", exitPanel.transform);
        // The exit panel is built with its two buttons and then hidden.
        exitPanel.SetActive(false);
    }
}
