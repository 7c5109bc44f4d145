// Stand-in for the Unity engine (UnityEngine): Input, KeyCode and Cursor, answering the keys the host presses, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub has only these four keys. Their values match Unity's KeyCode, which has many more.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97,
        P = 112,
    }

    public enum CursorMode
    {
        Auto = 0,
    }

    // No screen here: the cursor image is ignored.
    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    // GetKeyDown/GetKeyUp are true only during the first Frame() after PressKey/ReleaseKey.
    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedSince = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasedSince = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
            {
                pressedSince.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (held.Remove(key))
            {
                releasedSince.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pressedSince);
            up.UnionWith(releasedSince);
            pressedSince.Clear();
            releasedSince.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            pressedSince.Clear();
            releasedSince.Clear();
            EndFrame();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }
    }
}
