// The scenes and Resources prefabs the host registers, as the game's build settings list them.
using UnityEngine;

public static class Scenes
{
    public const string Init = "Init", Menu = "MenuScene", Comics = "Comics",
        Adventure = "Adventure", Catch = "CatchTheBottle", Lanes = "CameTheBox";

    public static void Register()
    {
        Engine.RegisterScene(Init, InitScene.Build);
        Engine.RegisterScene(Menu, MenuScene.Build);
        Engine.RegisterScene(Comics, ComicsScene.Build);
        Engine.RegisterScene(Adventure, AdventureScene.Build);
        Engine.RegisterScene(Catch, CatchScene.Build);
        Engine.RegisterScene(Lanes, LaneScene.Build);
        LaneScene.RegisterResources();
    }
}
