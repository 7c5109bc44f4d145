// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A running animation. It is advanced by the engine clock until it completes or is killed.</summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative;
        internal bool autoKill = true;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool started;
        internal bool isComplete;
        internal float elapsedDelay;
        internal float position;
        internal Sequence sequenceParent;
        internal float sequencedPosition;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        // One frame of a tween that is not inside a sequence: the delay runs first, then the tween.
        internal void Tick(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
            }
            Goto(position + dt);
            if (isComplete && active && autoKill)
            {
                TweenManager.Kill(this, false);
            }
        }

        // Moves to time t (after the delay, over all loops), sets the value and fires the callbacks.
        internal void Goto(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null)
                {
                    onStart();
                }
            }
            if (t >= FullDuration)
            {
                t = FullDuration;
            }
            else if (loops < 0 && duration > 0 && t >= 2 * duration)
            {
                t %= 2 * duration;
            }
            position = t;
            Apply(t);
            if (!active)
            {
                return;
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (active && t >= FullDuration && !isComplete)
            {
                isComplete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        // Back to the start: the value it started from, the delay to run again, paused.
        internal void Rewind()
        {
            if (started)
            {
                Apply(0);
            }
            position = 0;
            elapsedDelay = 0;
            isComplete = false;
            isPlaying = false;
        }

        // Stops the tween for good (a sequence also stops its children).
        internal virtual void Deactivate()
        {
            active = false;
        }

        internal abstract void Startup();

        internal abstract void Apply(float t);
    }

    public abstract class Tweener : Tween
    {
        // The eased 0..1 progress at time t: loops restart or run back (Yoyo).
        internal float Progress(float t)
        {
            if (duration <= 0)
            {
                return 1f;
            }
            int loop = (int)(t / duration);
            float inLoop = t - loop * duration;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                inLoop = duration;
            }
            float p = inLoop / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            return EaseCurves.Evaluate(ease, p);
        }
    }

    /// <summary>A tween of one value of type T through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        internal Func<T, T, T> adjustEnd;
        T startValue;
        T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            ease = DOTween.defaultEaseType;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative)
            {
                endValue = add(startValue, endValue);
            }
            if (adjustEnd != null)
            {
                endValue = adjustEnd(startValue, endValue);
            }
        }

        internal override void Apply(float t)
        {
            setter(lerp(startValue, endValue, Progress(t)));
        }
    }

    /// <summary>Tweens placed on one timeline (Append after the last, Join beside it).</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        internal float LastInsertTime;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal Sequence Insert(float atPosition, Tween t)
        {
            // As DOTween: a sequence that has started is locked, and the tween then runs on its own.
            if (started || !active || !t.active || t.sequenceParent != null)
            {
                Debug.LogWarning("DOTween: the Sequence has started (or the tween is nested or killed): the tween was not added");
                return this;
            }
            atPosition += t.delay;
            LastInsertTime = atPosition;
            t.sequenceParent = this;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            t.autoKill = false;
            t.delay = 0;
            t.elapsedDelay = 0;
            t.sequencedPosition = atPosition;
            children.Add(t);
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Deactivate()
        {
            active = false;
            foreach (Tween t in children)
            {
                t.active = false;
            }
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float t)
        {
            t = Math.Min(t, duration);
            foreach (Tween child in children.ToArray())
            {
                if (!active)
                {
                    return;
                }
                if (!child.active || child.isComplete || t < child.sequencedPosition)
                {
                    continue;
                }
                if (child.TargetDestroyed)
                {
                    child.active = false;
                    continue;
                }
                child.Goto(t - child.sequencedPosition);
            }
        }
    }
}
