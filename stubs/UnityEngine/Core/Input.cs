// Stand-in for the Unity engine (UnityEngine): Input, KeyCode and Cursor, answering the keys the host presses, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1,
    }

    // No screen here: the cursor image is only remembered.
    public static class Cursor
    {
        internal static Texture2D image;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            image = texture;
        }
    }

    // GetKeyDown/GetKeyUp are true only during the first Frame() after PressKey/ReleaseKey; GetKey while held.
    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedSince = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasedSince = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        static Vector3 mouse = Vector3.zero;

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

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

        public static void SetMouse(Vector3 pos, bool button0)
        {
            mouse = pos;
            if (button0)
            {
                PressKey(KeyCode.Mouse0);
            }
            else
            {
                ReleaseKey(KeyCode.Mouse0);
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
            mouse = Vector3.zero;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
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

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }
    }
}
