// Stand-in for DOTween (DG.Tweening): the DOTween class and the tween manager on the engine clock, written for this project.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b));
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        /// <summary>Kills the tweens whose id or target is targetOrId; complete first jumps them to their end.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = TweenManager.Matching(targetOrId);
            foreach (Tween t in found)
            {
                TweenManager.Kill(t, complete);
            }
            return found.Count;
        }

        public static int Pause(object targetOrId)
        {
            return SetPlaying(targetOrId, false);
        }

        public static int Play(object targetOrId)
        {
            return SetPlaying(targetOrId, true);
        }

        /// <summary>Sends the tweens back to their start, their values as they started, paused.</summary>
        public static int Rewind(object targetOrId)
        {
            List<Tween> found = TweenManager.Matching(targetOrId);
            foreach (Tween t in found)
            {
                t.Rewind();
            }
            return found.Count;
        }

        static int SetPlaying(object targetOrId, bool playing)
        {
            List<Tween> found = TweenManager.Matching(targetOrId);
            foreach (Tween t in found)
            {
                t.isPlaying = playing;
            }
            return found.Count;
        }

        /// <summary>Kills every tween (for a host that starts over, e.g. after EngineHost.Reset).</summary>
        public static int KillAll(bool complete = false)
        {
            return Kill(null, complete);
        }
    }

    // The running tweens that are not inside a sequence, advanced once a frame on EngineHost.FrameUpdated.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.FrameUpdated += Update;
            }
            tweens.Add(t);
            return t;
        }

        // Top-level live tweens whose id or target is x (all of them when x is null).
        internal static List<Tween> Matching(object x)
        {
            List<Tween> found = new List<Tween>();
            foreach (Tween t in tweens)
            {
                if (t.active && t.sequenceParent == null && (x == null || ReferenceEquals(t.target, x) || Equals(t.id, x)))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (!t.active)
            {
                return;
            }
            if (complete && !t.isComplete && t.loops >= 0 && !t.TargetDestroyed)
            {
                t.Goto(t.FullDuration);
            }
            if (!t.active)
            {
                return;
            }
            t.Deactivate();
            if (t.onKill != null)
            {
                t.onKill();
            }
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            // Tweens made by callbacks during this update start at the next frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    Kill(t, false);
                    continue;
                }
                if (t.isPlaying)
                {
                    // As DOTween's safe mode: an error in a setter or callback kills that tween, the others go on.
                    try
                    {
                        t.Tick(dt);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError("DOTween: a tween failed and was killed: " + e);
                        t.Deactivate();
                    }
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }
    }
}
