// Stand-in for the Unity engine (UnityEngine): AnimationCurve, Keyframe, WrapMode, written for this project.
using System;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys)
        {
            // Keeps and sorts the caller's own array, so the caller sees it reordered and later
            // edits to it change the curve; Unity copies the keys and leaves the argument as it
            // was.
            this.keys = keys;
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        // A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Equal times still give two keys at one time here, where Unity builds a single key
            // holding valueStart.
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Cubic Hermite between the keys around time, using their tangents; outside the keys the
        // wrap modes decide (clamp, loop or ping-pong).
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            Keyframe first = keys[0], last = keys[keys.Length - 1];
            float span = last.time - first.time;
            if (span > 0f && (time < first.time || time > last.time))
            {
                WrapMode mode = time < first.time ? preWrapMode : postWrapMode;
                float t = time - first.time;
                if (mode == WrapMode.Loop)
                {
                    time = first.time + (t % span + span) % span;
                }
                else if (mode == WrapMode.PingPong)
                {
                    float p = (t % (2f * span) + 2f * span) % (2f * span);
                    time = first.time + (p <= span ? p : 2f * span - p);
                }
            }
            if (time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
