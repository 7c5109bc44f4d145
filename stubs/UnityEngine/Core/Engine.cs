// Stand-in for the Unity engine (UnityEngine): the engine's registries and frame loop, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class PendingDestroy
        {
            public Object obj;
            public double time;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

        internal static double time;
        internal static double unscaledTime;
        internal static double fixedTime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;
        internal static float fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static int fixedSteps;
        internal static bool inFrame;
        internal static bool inFixed;
        internal static bool inEndPhase;

        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene = NewInitialScene();
        internal static SceneData buildingScene;
        static SceneData ddolScene;

        internal static SceneData TargetScene
        {
            get { return buildingScene ?? activeScene; }
        }

        internal static SceneData DdolScene
        {
            get { return ddolScene ?? (ddolScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 }); }
        }

        static SceneData NewInitialScene()
        {
            SceneData s = new SceneData { name = "", buildIndex = -1 };
            loadedScenes.Add(s);
            return s;
        }

        internal static void Report(Exception e)
        {
            Debug.Write(LogType.Exception, e);
        }

        // Sends Awake/OnEnable (or OnDisable) down the hierarchy whose active state just changed.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.destroyed || go.activeInHierarchy != nowActive)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (nowActive)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate(true);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                ActiveChanged(child.gameObject, nowActive);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Deactivate(go);
                Kill(go);
                Transform p = go.transform.parentTransform;
                if (p is not null)
                {
                    p.children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                (c as MonoBehaviour)?.Deactivate(true);
                Dispose(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Deactivate(true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Dispose(c);
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
        }

        // A component's end: a behaviour's coroutines stop, it gets OnDestroy (if it woke) and leaves the registries.
        static void Dispose(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken && !mb.destroyed)
                {
                    mb.Send("OnDestroy");
                }
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        // Destroys every root object of the given scenes at once.
        internal static void DestroyScenes(Predicate<SceneData> which)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform is null && which(go.ownScene))
                {
                    DestroyNow(go);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started && !b.destroyed)
                {
                    b.Send(message);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || time + 1e-5 < inv.due)
                {
                    continue;
                }
                if (inv.repeat > 0f)
                {
                    inv.due += inv.repeat;
                }
                else
                {
                    invokes.Remove(inv);
                }
                System.Reflection.MethodInfo m = Messages.Find(inv.owner.GetType(), inv.name, null);
                if (m is null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                    invokes.Remove(inv);
                }
                else
                {
                    Messages.Call(inv.owner, m, null);
                }
            }
        }

        // Steps the coroutines (running at the start of this pass) whose wait is over.
        static void Resume(Predicate<Coroutine> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && ready(co))
                {
                    co.Step();
                }
            }
        }

        internal static void Frame()
        {
            inFrame = true;
            frameCount++;
            // Every frame advances by the fixed EngineHost.FrameStep, while Unity measures the
            // real time since the last frame.
            deltaTime = EngineHost.FrameStep * timeScale;
            unscaledDeltaTime = EngineHost.FrameStep;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            Input.BeginFrame();
            foreach (AsyncOperation op in pendingLoads.ToArray())
            {
                op.Advance();
            }
            RunStarts();
            // All owed fixed steps run here with no cap, unlike Unity, which limits a frame's
            // catch-up by Time.maximumDeltaTime.
            while (fixedDeltaTime > 0f && fixedTime + fixedDeltaTime <= time + 1e-5)
            {
                fixedTime += fixedDeltaTime;
                inFixed = true;
                Broadcast("FixedUpdate");
                inFixed = false;
                fixedSteps++;
                Resume(co => co.wait == Coroutine.Wait.Fixed && fixedSteps > co.fixedStep);
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            Resume(co => co.ReadyAfterUpdate());
            EngineHost.RaiseFrameUpdated();
            Broadcast("LateUpdate");
            // OnGUI is sent once a frame here, while Unity calls it several times a frame, once
            // for each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            inEndPhase = true;
            Resume(co => co.wait == Coroutine.Wait.EndOfFrame && frameCount >= co.frame);
            inEndPhase = false;
            for (bool any = true; any;)
            {
                any = false;
                foreach (PendingDestroy d in pendingDestroys.ToArray())
                {
                    if (d.time <= time + 1e-5)
                    {
                        pendingDestroys.Remove(d);
                        DestroyNow(d.obj);
                        any = true;
                    }
                }
            }
            Input.EndFrame();
            inFrame = false;
        }

        internal static void Reset()
        {
            buildingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentTransform is null)
                {
                    DestroyNow(go);
                }
            }
            // Objects made while the old ones were torn down (a singleton asked for in OnDisable) go too.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            loadedScenes.Clear();
            activeScene = NewInitialScene();
            ddolScene = null;
            time = unscaledTime = fixedTime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = fixedSteps = 0;
            inFrame = inFixed = inEndPhase = false;
            Input.Clear();
            Application.IsQuitRequested = false;
        }
    }

    public static class EngineHost
    {
        // Seconds one frame advances Time (scaled by Time.timeScale).
        public static float FrameStep = 1f / 30f;

        // Raised once a frame after all Update calls, before LateUpdate.
        public static event Action FrameUpdated;

        internal static void RaiseFrameUpdated()
        {
            try
            {
                FrameUpdated?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        // Frames until Time.time has advanced by seconds (counted by FrameStep while timeScale is 0).
        public static void RunSeconds(float seconds)
        {
            double passed = 0;
            while (passed + 1e-5 < seconds)
            {
                passed += FrameStep * (Engine.timeScale > 0f ? Engine.timeScale : 1f);
                Engine.Frame();
            }
        }

        // Destroys every scene object (DontDestroyOnLoad ones too), clears invokes and coroutines,
        // sets Time back to 0, releases Input and clears the quit flag; registered scenes stay.
        public static void Reset()
        {
            Engine.Reset();
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)(Engine.inFixed ? Engine.fixedTime : Engine.time); }
        }

        public static float deltaTime
        {
            get { return Engine.inFixed ? Engine.fixedDeltaTime : Engine.deltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)Engine.unscaledTime; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.fixedDeltaTime; }
            set { Engine.fixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            // Any value is stored here, while Unity rejects a negative time scale, or one above
            // 100, with an error.
            set { Engine.timeScale = value; }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }
    }
}
