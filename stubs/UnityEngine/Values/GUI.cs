// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI, GUISkin, GUIStyle), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        // Host: the texts drawn in the current frame's OnGUI calls, in order; a new frame starts a new list.
        public static readonly List<string> Drawn = new List<string>();
        static int drawnFrame = -1;

        public static void Label(Rect position, string text)
        {
            if (drawnFrame != Time.frameCount)
            {
                drawnFrame = Time.frameCount;
                Drawn.Clear();
            }
            Drawn.Add(text);
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }
}
