// Stand-in for the Unity engine (UnityEngine): Screen, Handheld, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2,
    }

    public static class Handheld
    {
        // Host: the movies asked for, in order (no video is shown).
        public static readonly List<string> PlayedMovies = new List<string>();

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            PlayedMovies.Add(path);
            return true;
        }
    }
}
