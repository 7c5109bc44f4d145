// Stand-in for the Unity engine (UnityEngine): Application (paths, Quit, LoadLevel), written for this project.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Application
    {
        // Set by Quit(); the host stops its loop when it sees it.
        public static bool IsQuitRequested;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Raised for every Debug.Log/LogWarning/LogError line.
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string message, LogType type)
        {
            logMessageReceived?.Invoke(message, "", type);
        }

        public static string bundleIdentifier
        {
            get { return "com.example.runner"; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        // GAME_DATA_DIR if set, else save/ beside the program.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(AppContext.BaseDirectory, "save");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        // Sends OnApplicationQuit to the behaviours of the active objects, then raises IsQuitRequested.
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Send("OnApplicationQuit");
                }
            }
            IsQuitRequested = true;
        }

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
