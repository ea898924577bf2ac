// Stand-in for the Unity engine: Application (quitting, the data folder). Renders nothing; runs scripts frame by frame.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public static string persistentDataPath { get; set; } = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.GetFullPath("persistent");

        public static void Quit()
        {
            Engine.Quit();
        }
    }
}
