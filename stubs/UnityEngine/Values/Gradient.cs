// Stand-in for the Unity engine (UnityEngine): Gradient and its keys, written for this project.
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
            int i = 0;
            while (i < colorKeys.Length - 1 && colorKeys[i + 1].time < time)
            {
                i++;
            }
            Color c = colorKeys[i].color;
            if (i < colorKeys.Length - 1 && time > colorKeys[i].time)
            {
                GradientColorKey k0 = colorKeys[i], k1 = colorKeys[i + 1];
                c = Color.Lerp(k0.color, k1.color, (time - k0.time) / (k1.time - k0.time));
            }
            int j = 0;
            while (j < alphaKeys.Length - 1 && alphaKeys[j + 1].time < time)
            {
                j++;
            }
            float a = alphaKeys[j].alpha;
            if (j < alphaKeys.Length - 1 && time > alphaKeys[j].time)
            {
                GradientAlphaKey a0 = alphaKeys[j], a1 = alphaKeys[j + 1];
                a = Mathf.Lerp(a0.alpha, a1.alpha, (time - a0.time) / (a1.time - a0.time));
            }
            c.a = a;
            return c;
        }
    }
}
