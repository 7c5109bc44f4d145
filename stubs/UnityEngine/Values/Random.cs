// Stand-in for the Unity engine (UnityEngine): Random, written for this project.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Min inclusive, max exclusive (max itself when max <= min), as Unity does.
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value
        {
            get { return rng.Next(0, 16777217) / 16777216f; }
        }
    }
}
