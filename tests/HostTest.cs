/*
 * Sets up each test with its own temporary saved-data folder and sends console output into log,
 * where Debug and Analytics output lands. Start resets the game's static state, starts the host
 * and runs one second of frames, optionally loading a scene and running another second. Dispose
 * puts the console back and resets the engine. Tests run one at a time because they share the
 * console and the statics.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host, as a player does, with its own saved-data folder.
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected HostTest()
    {
        // A new GUID per instance keeps saved data from leaking between tests.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Console.SetOut(log);
    }

    protected void Start(string scene = null)
    {
        // A new run of the app starts with the game's statics fresh.
        GameplayManager.started = false;
        EazyTools.SoundManager.SoundManager.globalMusicVolume = 1f;
        EazyTools.SoundManager.SoundManager.globalSoundsVolume = 1f;
        EazyTools.SoundManager.SoundManager.globalUISoundsVolume = 1f;
        Host.Start();
        Run(1f);
        if (scene != null)
        {
            SylaVio.Common.Instance.GetSceneManager().LoadScene(scene, true);
            Run(1f);
        }
    }

    protected string Do(string command)
    {
        return Host.Execute(command);
    }

    protected void Run(float seconds)
    {
        Engine.Run(seconds, Host.FrameTime);
    }

    protected static GameObject Find(string path)
    {
        return Host.Find(path);
    }

    public void Dispose()
    {
        // Restored before Engine.Reset, so later output reaches the real console.
        Console.SetOut(console);
        Engine.Reset();
    }
}
