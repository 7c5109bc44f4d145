// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (messages, coroutines, Invoke), written for this project.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool started;

        // Awake the first time the object is active, then OnEnable if enabled.
        internal void Activate()
        {
            if (destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && !live && !destroyed && go.activeInHierarchy)
            {
                live = true;
                Send("OnEnable");
            }
        }

        internal void Deactivate(bool objectInactive)
        {
            if (live)
            {
                live = false;
                Send("OnDisable");
            }
            if (objectInactive)
            {
                StopAllCoroutines();
            }
        }

        internal override void EnabledChanged()
        {
            if (enabled)
            {
                Activate();
            }
            else
            {
                Deactivate(false);
            }
        }

        // Calls the message if this behaviour has it; false if it has not.
        internal bool Send(string message, object value = null)
        {
            MethodInfo m = Messages.Find(GetType(), message, value);
            if (m is not null)
            {
                Messages.Call(this, m, value);
            }
            return m is not null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m is null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            StopCoroutines(co => co.routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            StopCoroutines(co => co.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            StopCoroutines(co => true);
        }

        void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in Engine.coroutines.ToArray())
            {
                if (co.owner == this && which(co))
                {
                    co.Stop();
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Engine.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // Finds and calls messages by name (private ones too), as the engine does.
    internal static class Messages
    {
        static readonly System.Collections.Generic.Dictionary<(Type, string), MethodInfo[]> cache = new System.Collections.Generic.Dictionary<(Type, string), MethodInfo[]>();

        // [0] the parameterless method, [1] the one-parameter method, nearest the type first.
        static MethodInfo[] Candidates(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                found = new MethodInfo[2];
                for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == name && n < 2 && found[n] is null && !m.ContainsGenericParameters)
                        {
                            found[n] = m;
                        }
                    }
                }
                cache[(type, name)] = found;
            }
            return found;
        }

        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo[] c = Candidates(type, name);
            if (c[1] is not null)
            {
                Type p = c[1].GetParameters()[0].ParameterType;
                if (value is null ? !p.IsValueType && c[0] is null : p.IsInstanceOfType(value))
                {
                    return c[1];
                }
            }
            return c[0];
        }

        internal static void Call(MonoBehaviour target, MethodInfo m, object value)
        {
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
            }
        }
    }
}
