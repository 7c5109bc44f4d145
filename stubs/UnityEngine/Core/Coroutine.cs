// Stand-in for the Unity engine (UnityEngine): Coroutine and the yield instructions, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A running coroutine: stepped at once to its first yield, then resumed by the frame loop.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Until, Other }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int frame;
        internal double until;
        internal int fixedStep;
        internal Func<bool> condition;
        internal Coroutine nested;
        internal List<Coroutine> waiters = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine is null)
            {
                return null;
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        internal void Step()
        {
            while (!done)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    more = false;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    Finish();
                    return;
                }
                object y = routine.Current;
                frame = Engine.frameCount + 1;
                wait = Wait.Frame;
                if (y is WaitForSeconds w)
                {
                    wait = Wait.Seconds;
                    until = Engine.time + w.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                    frame = Engine.inFrame && !Engine.inEndPhase ? Engine.frameCount : Engine.frameCount + 1;
                }
                else if (y is WaitForFixedUpdate)
                {
                    wait = Wait.Fixed;
                    fixedStep = Engine.fixedSteps;
                }
                else if (y is Coroutine || y is IEnumerator)
                {
                    Coroutine other = y as Coroutine ?? (nested = Start(owner, (IEnumerator)y, null));
                    if (other is null || other.done)
                    {
                        continue;
                    }
                    wait = Wait.Other;
                    other.waiters.Add(this);
                }
                else if (y is AsyncOperation op)
                {
                    wait = Wait.Until;
                    condition = () => op.isDone;
                }
                else if (y is WWW www)
                {
                    wait = Wait.Until;
                    condition = () => www.isDone;
                }
                return;
            }
        }

        internal bool ReadyAfterUpdate()
        {
            if (Engine.frameCount < frame)
            {
                return false;
            }
            return wait == Wait.Frame
                || (wait == Wait.Seconds && Engine.time + 1e-5 >= until)
                || (wait == Wait.Until && condition());
        }

        void Finish()
        {
            done = true;
            Engine.coroutines.Remove(this);
            foreach (Coroutine w in waiters)
            {
                if (!w.done && w.wait == Wait.Other)
                {
                    w.Step();
                }
            }
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
            if (nested is not null && !nested.done)
            {
                nested.Stop();
            }
        }
    }
}
