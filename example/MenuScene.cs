// Builds the scene as its scene file would hold it: the menu items, one dialog per section, the video list.
using System;
using UnityEngine;
using UnityEngine.UI;
using SylaVio;

public static class MenuScene
{
    public static void Build()
    {
        MenuController menu = Make.Add<MenuController>("MenuController");
        menu.gameObject.AddComponent<SocialAuthentication>();
        menu.soundManager = menu.gameObject.AddComponent<BSoundManager>();
        menu.soundManager.musicAudioControl = new AudioControls { audioclip = Make.Clip("music", 60f) };
        // Twelve clips whose positions are the indexes that BSoundManager.PlayAmbient and
        // PlaySoundFx take. Slot 6 is swapped for a 20-second ambient clip, so valid indexes run
        // from 0 to 11.
        AudioClip[] clips = Make.Clips("sound", 12, 2f);
        clips[6] = Make.Clip("ambient", 20f);
        menu.soundManager.AudioControls = Array.ConvertAll(clips, c => new AudioControls { audioclip = c });

        Transform items = Make.Object("Menu").transform, dialogs = Make.Object("Dialogs").transform;
        // Each section gets a menu button and a dialog with the same name from ToString, which the
        // Find calls below rely on. None gets neither.
        foreach (GameMenuItemType type in new[] { GameMenuItemType.Games, GameMenuItemType.Videos, GameMenuItemType.Leaderboards, GameMenuItemType.Settings })
        {
            Button button = Make.Button(type.ToString(), items);
            // Alpha 0 makes the image invisible while still giving the button a graphic.
            button.gameObject.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            GameMenuItem item = button.gameObject.AddComponent<GameMenuItem>();
            item.itemType = type;
            button.onClick.AddListener(item.Highlight);
            Make.Add<MenuDialogItem>(type.ToString(), dialogs).itemType = type;
        }
        // Exit has a button but no dialog and no GameMenuItem.
        Make.Button("Exit", items, () => Common.Instance.ShowExitCanvas());

        Transform games = dialogs.Find("Games");
        // Each lambda captures its own foreach variable, so every button loads its own scene.
        foreach (string scene in new[] { Scenes.Adventure, Scenes.Catch, Scenes.Lanes, Scenes.Comics })
            Make.Button(scene, games, () => menu.LoadSceneByName(scene));

        Transform boards = dialogs.Find("Leaderboards");
        // The button labels differ from the enum names, and each button passes its leaderboard as
        // an int.
        Make.Button("CameTheBox", boards, () => menu.LoadLeaderBoard((int)LeaderboardType.BeardyCameTheBottle));
        Make.Button("CatchTheBottle", boards, () => menu.LoadLeaderBoard((int)LeaderboardType.BeardyCatchTheBottle));

        Transform settings = dialogs.Find("Settings");
        Make.Button("Subtitles", settings, menu.ToggleSubtitles);
        Make.Button("Voice", settings, menu.ToggleVoiceValue);
        Make.Button("Music", settings, menu.ToggleMusicValue);

        Transform videos = dialogs.Find("Videos");
        menu.videoContainer = Make.Object("List", videos).transform;
        VideoPresenter presenter = videos.gameObject.AddComponent<VideoPresenter>();
        presenter.listenerGO = menu.gameObject;
        // The environment variable, when set, overrides the default list address.
        presenter.urlData = Environment.GetEnvironmentVariable("VIDEO_LIST_URL") ?? "http://127.0.0.1:8080/videos.json";

        // Template with a button, a RawImage and a loading object, which the controller receives
        // as videoItemGO.
        VideoItemPresenter video = Make.Add<VideoItemPresenter>("VideoItem");
        video.button = video.gameObject.AddComponent<Button>();
        video.image = Make.Add<RawImage>("image", video.transform);
        video.loading = Make.Object("loading", video.transform);
        menu.videoItemGO = Engine.Asset(video.gameObject);
        // The leaderboard rows go into the same Leaderboards dialog that holds the two leaderboard
        // buttons.
        LeaderboardRows.Place(boards);
    }
}
