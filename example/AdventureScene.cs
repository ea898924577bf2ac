// Builds the adventure scene as its scene file would hold it. Both cameras look along +z from
// "Cameras" (z -10), orthographic, 100 screen pixels a unit: screen (640, 360) is the cameras' x at y 0.
// The ground is three steps, each further (z 0, 1, 2) and higher (y -3..-2, -2..-1, -1..0).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SylaVio.Beardy.Adventure;

/// <summary>
/// Build is the single entry point, and AssistantObjects.Place at its end depends on objects that
/// Build has already made.
/// </summary>
public static class AdventureScene
{
    public static void Build()
    {
        GameObject manager = Make.Object("GameplayManager");
        GameplayManager gameplay = manager.AddComponent<GameplayManager>();
        gameplay.UpdateCamera = true;
        gameplay.ItemsInInventory = new List<string>();
        GameplayHandlers handlers = manager.AddComponent<GameplayHandlers>();
        BoxCollider level = manager.AddComponent<BoxCollider>();
        // The box sits in the cameras' plane. A centre of (0, 0, -10) and a size of 30×1×1 give x
        // -15..15, y -0.5..0.5 and z -10.5..-9.5, the same 30-unit width as each ground step.
        level.center = new Vector3(0f, 0f, -10f);
        level.size = new Vector3(30f, 1f, 1f);
        handlers.levelAudio = manager.AddComponent<AudioSource>();
        handlers.levelAudio.clip = Make.Clip("level", 60f);
        handlers.levelAudio.loop = true;
        // The clip loops but does not start on awake, so handlers.levelAudio stays silent until
        // Play is called on it.
        handlers.levelAudio.playOnAwake = false;

        GameObject cameras = Make.Object("Cameras");
        cameras.transform.position = new Vector3(0f, 0f, -10f);
        // Both cameras get the same setup from Camera2D. Only the second is tagged MainCamera, so
        // Camera.main returns it and not Camera_2d_Front.
        Camera front = Camera2D("Camera_2d_Front", cameras.transform);
        Camera2D("Camera_2d", cameras.transform).tag = "MainCamera";
        // The inventory hangs under the front camera, so it moves with the cameras and keeps its
        // place in view.
        Inventory inventory = Make.Add<Inventory>("Inventory", front.transform);
        // The view is 7.2 units tall, and a 1280×720 screen at 100 pixels a unit is 12.8 units
        // wide, so this box covers the whole view. Its local z of 2 is one unit further along the
        // view than the items at z 1, so a ray from the camera meets an item before the back.
        Box("InventoryCloseBack", inventory.transform, new Vector3(0f, 0f, 2f), new Vector3(12.8f, 7.2f, 0.1f));
        inventory.SelectedItemBackground = Make.Object("SelectedItemBackground", front.transform);
        Transform placeholder = Make.Object("SelectedItemPlaceholder", inventory.SelectedItemBackground.transform).transform;
        string[] items = { "rag", "mobile" };
        // Item i is placed at local x 2i-1: rag at -1 and mobile at 1, two units apart around the
        // camera's centre.
        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = Box(items[i], inventory.transform, new Vector3(2f * i - 1f, 0f, 1f), new Vector3(1f, 1f, 0.1f)).gameObject;
            item.AddComponent<InventoryItem>();
            // Each item starts hidden and has a hidden twin under the placeholder named after it
            // plus _selected; rag gets rag_selected.
            item.SetActive(false);
            Make.Object(items[i] + "_selected", placeholder).SetActive(false);
        }

        GameObject ground = Make.Object("Ground");
        ground.tag = "Ground";
        ground.layer = 11;
        for (int i = 0; i < 3; i++)
        {
            BoxCollider step = ground.AddComponent<BoxCollider>();
            // The centre formula produces the steps: i = 1 gives a centre of (0, -1.5, 1.5), so
            // with size 1 that step covers y -2..-1 and z 1..2.
            step.center = new Vector3(0f, i - 2.5f, i + 0.5f);
            step.size = new Vector3(30f, 1f, 1f);
        }

        GameObject hero = Make.Object("Borodach_prefab");
        // The hero starts at the cameras' x and at y -2.5, the middle of the first step. Its
        // shadow below is put at y -2, the top face of that step.
        hero.transform.position = new Vector3(0f, -2.5f, 0f);
        Character character = hero.AddComponent<Character>();
        // Voices and Subtitles are given in matching order, three entries each.
        character.Voices = new[] { Make.Clip("entry", 3f), Make.Clip("hm", 2f), Make.Clip("notNow", 2f) };
        character.Subtitles = new[] { "Так. С чего бы начать?", "Хм.", "Не сейчас." };
        character.PlaySpecialIdles = true;
        character.SpecialIdlesNum = 3;
        // This is the hero's only AudioSource, and AnimationEvents gets it below as
        // mainAudioSource.
        AudioSource voice = hero.AddComponent<AudioSource>();
        voice.playOnAwake = false;
        Walking walking = hero.AddComponent<Walking>();
        walking.animator = hero.AddComponent<Animator>();
        walking.agent = hero.AddComponent<NavMeshAgent>();
        walking.ShadowObjectName = "Borodach_shadow";
        walking.HieghestY = new[] { new Vector2(0f, 0.7f) };
        walking.LowestY = new[] { new Vector2(-3f, 1f) };
        Make.Object("Borodach_shadow").transform.position = new Vector3(0f, -2f, 0f);
        BoxCollider body = hero.AddComponent<BoxCollider>();
        // A centre of (0, 1, 0) and a size of 1×2×1 make the box run from the hero's origin to two
        // units up, with x -0.5..0.5. From y -2.5 that is world y -2.5..-0.5.
        body.center = new Vector3(0f, 1f, 0f);
        body.size = new Vector3(1f, 2f, 1f);
        ActiveZone heroZone = Make.Add<ActiveZone>("Borodach_az", hero.transform);
        heroZone.handlerName = "AZ_Borodach";
        BoxCollider2D heroArea = heroZone.gameObject.AddComponent<BoxCollider2D>();
        // The 2D area repeats the body box's x and y extents (offset 1 up, 1 wide, 2 tall),
        // measured from the zone object under the hero.
        heroArea.offset = new Vector2(0f, 1f);
        heroArea.size = new Vector2(1f, 2f);
        character.Items = new[] { Make.Add<LevelMeshItem>("item_in_hand", hero.transform) };
        // The held item starts with its renderer off.
        character.Items[0].gameObject.AddComponent<Renderer>().enabled = false;

        AnimationEvents events = hero.AddComponent<AnimationEvents>();
        events.step1 = Make.Clip("step1", 0.3f);
        events.step2 = Make.Clip("step2", 0.3f);
        events.birds = Make.Clip("birds", 2f);
        events.Sounds = Make.Clips("sound", 21, 1f);
        events.mainAudioSource = voice;
        events.furajka_v_rykah = Make.Add<Renderer>("furajka_v_rykah", hero.transform);
        events.furajka_na_golove = Make.Add<Renderer>("furajka_na_golove", hero.transform);
        // Both renderers start disabled.
        events.furajka_v_rykah.enabled = false;
        events.furajka_na_golove.enabled = false;
        events.spraypaint_particle = Make.Add<ParticleSystem>("spraypaint_particle", hero.transform);
        // The container holds two particle systems, star1 and star2; AnimationEvents receives the
        // container, not the systems.
        events.stars_particle_container = Make.Object("stars", hero.transform);
        Make.Add<ParticleSystem>("star1", events.stars_particle_container.transform);
        Make.Add<ParticleSystem>("star2", events.stars_particle_container.transform);
        BorodachCollisionTriggers triggers = hero.AddComponent<BorodachCollisionTriggers>();
        triggers.birdsScare = Make.Clip("birdsScare", 2f);
        triggers.birdsLand = Make.Clip("birdsLand", 2f);

        GameObject canvas = Make.Object("GamePlayCanvas");
        GameMenuController menu = canvas.AddComponent<GameMenuController>();
        GameCanvas gameCanvas = canvas.AddComponent<GameCanvas>();
        AudioSource click = canvas.AddComponent<AudioSource>();
        click.clip = Make.Clip("click", 0.2f);
        click.playOnAwake = false;
        // Make.Button receives the menu's handlers directly; the skip button below gets no
        // handler.
        gameCanvas.inventoryButton = Make.Button("InventoryBttn_GO", canvas.transform, menu.InventoryClickHandler);
        gameCanvas.inventoryButton.gameObject.AddComponent<Image>();
        gameCanvas.pauseButton = Make.Button("HomeBttn_GO", canvas.transform, menu.PauseClickHandler);
        gameCanvas.gameInterfaceGO = Make.Object("GamePlay", canvas.transform);
        gameCanvas.skipButtonGO = Make.Button("skipSubtitleButton", gameCanvas.gameInterfaceGO.transform).gameObject;
        gameCanvas.subtitleGO = Make.Object("subtitle", gameCanvas.gameInterfaceGO.transform);
        gameCanvas.subtitleLabel = Make.Label("subtitleLabel", gameCanvas.subtitleGO.transform);

        Make.Add<SaveLoadMenu>("SaveLoadManager");

        GameObject statics = Make.Object("GameStatic");
        Make.Object("birds_home_flock", statics.transform).transform.position = new Vector3(-5f, -0.5f, 2.5f);
        // In GameStatic's space, a size of 4×3×3 around (-5, -1.5, 1.5) covers x -7..-3, y -3..0
        // and z 0..3, which spans all three ground steps.
        GameObject birdsTrigger = Box("BirdsTrigger", statics.transform, new Vector3(-5f, -1.5f, 1.5f), new Vector3(4f, 3f, 3f)).gameObject;
        birdsTrigger.GetComponent<BoxCollider>().isTrigger = true;
        // Layer 2 is Unity's Ignore Raycast layer, so raycasts pass through this trigger volume.
        birdsTrigger.layer = 2;
        handlers.carDirt = Make.Object("dirt", Make.Object("car", statics.transform).transform);
        // The car's dirt starts hidden, and handlers keeps it as carDirt.
        handlers.carDirt.SetActive(false);
        ActiveZone birdsZone = Make.Add<ActiveZone>("golubi_az");
        birdsZone.handlerName = "AZ_Borodach";
        // The zone sits at the flock's position, (-5, -0.5, 2.5). Its 2×1 area spans x -6..-4 and
        // y -1..0, and it uses the same handler name as the hero's zone.
        birdsZone.transform.position = new Vector3(-5f, -0.5f, 2.5f);
        birdsZone.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
        Make.Add<LandingSpotController>("LandingSpotController_home");
        Make.Add<AudioSource>("BirdsAudio_go").playOnAwake = false;

        // musorka is nested under musorka_parent_offset. Its Animator, the puff particles and the
        // musorkaDown clip all sit on musorka itself.
        GameObject musorka = Make.Object("musorka", Make.Object("musorka_parent_offset").transform);
        musorka.AddComponent<Animator>();
        MusorkaAnimEvents puff = musorka.AddComponent<MusorkaAnimEvents>();
        puff.particle = Make.Add<ParticleSystem>("puff", musorka.transform);
        puff.musorkaDown = Make.Clip("musorkaDown", 1f);

        Make.Add<Zastavka>("Zastavka");
        Make.Add<GameInitial>("GameInitial");

        // This call must come last. Place finds GamePlayCanvas with GameObject.Find, which only
        // sees active objects, so the canvas has to exist and still be active.
        AssistantObjects.Place();
    }

    /// <summary>
    /// Orthographic size 3.6 is half the view height, so the view is 7.2 units tall: 720 pixels at
    /// 100 pixels a unit.
    /// </summary>
    static Camera Camera2D(string name, Transform parent)
    {
        Camera camera = Make.Add<Camera>(name, parent);
        camera.orthographic = true;
        camera.orthographicSize = 3.6f;
        return camera;
    }

    /// <summary>
    /// The position is set as localPosition, so it is relative to parent. The size belongs to the
    /// collider, which is centred on its object.
    /// </summary>
    static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size)
    {
        BoxCollider box = Make.Add<BoxCollider>(name, parent);
        box.transform.localPosition = position;
        box.size = size;
        return box;
    }
}
