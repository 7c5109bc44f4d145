// Stand-in for the Unity engine (UnityEngine): Gradient and its keys, written for this project.
using System;

namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        // Keys sorted by time; a new gradient is plain white, as in Unity.
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Colour and alpha are blended linearly between the keys around time and held past the ends.
        public Color Evaluate(float time)
        {
            int i = Segment(colorKeys.Length, k => colorKeys[k].time, time, out float t);
            Color c = Color.Lerp(colorKeys[i].color, colorKeys[Math.Min(i + 1, colorKeys.Length - 1)].color, t);
            int j = Segment(alphaKeys.Length, k => alphaKeys[k].time, time, out float u);
            c.a = Mathf.Lerp(alphaKeys[j].alpha, alphaKeys[Math.Min(j + 1, alphaKeys.Length - 1)].alpha, u);
            return c;
        }

        // The last key at or before time (else the first), and how far time is on to the next key (0 past the ends).
        static int Segment(int count, Func<int, float> timeOf, float time, out float along)
        {
            int i = 0;
            while (i < count - 1 && timeOf(i + 1) < time)
            {
                i++;
            }
            along = i < count - 1 && time > timeOf(i) ? (time - timeOf(i)) / (timeOf(i + 1) - timeOf(i)) : 0f;
            return i;
        }
    }
}
