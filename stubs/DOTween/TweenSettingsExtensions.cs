// Stand-in for DOTween (DG.Tweening): tween settings, callbacks, Sequence building and TweenParams, written for this project.

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1 runs for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.started && t.sequenceParent == null)
            {
                t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started && t.sequenceParent == null)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>Applies the ease, loops and relative flag held by the params.</summary>
        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            t.ease = tweenParams.ease;
            t.loopType = tweenParams.loopType;
            t.SetLoops(tweenParams.loops);
            t.isRelative = tweenParams.isRelative;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence (ignored once the sequence has started).</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Insert(s.duration, t);
        }

        /// <summary>Adds the tween at the start time of the last added one, to run beside it.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Insert(s.LastInsertTime, t);
        }
    }

    /// <summary>Settings that SetAs copies onto a tween.</summary>
    public class TweenParams
    {
        internal Ease ease = Ease.Unset;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isRelative;

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public TweenParams SetLoops(int loops, LoopType? loopType = null)
        {
            this.loops = loops;
            if (loopType != null)
            {
                this.loopType = loopType.Value;
            }
            return this;
        }

        public TweenParams SetRelative(bool isRelative = true)
        {
            this.isRelative = isRelative;
            return this;
        }
    }
}
