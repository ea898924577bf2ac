// Stand-in for the Unity engine: Handheld movie playback (prints what it would play). Renders nothing; runs scripts frame by frame.
using System;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.Out.WriteLine("PlayFullScreenMovie: " + path + " (" + controlMode + ")");
            return true;
        }
    }
}
