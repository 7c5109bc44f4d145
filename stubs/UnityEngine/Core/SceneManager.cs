// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager, Scene, LoadSceneMode; scenes are built by host-registered builders, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public int buildIndex;
    }

    // Finishes a scene load at a later frame; while allowSceneActivation is false progress stays at 0.9.
    public class AsyncOperation : YieldInstruction
    {
        internal Action load;
        internal int readyFrame;
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;

        internal AsyncOperation(Action load)
        {
            this.load = load;
            readyFrame = Engine.frameCount + 1;
            Engine.pendingLoads.Add(this);
        }

        internal void Advance()
        {
            if (Engine.frameCount < readyFrame)
            {
                return;
            }
            if (!allowSceneActivation)
            {
                progress = 0.9f;
                return;
            }
            Engine.pendingLoads.Remove(this);
            load();
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data is null ? null : data.name; }
        }

        public int buildIndex
        {
            get { return data is null ? -1 : data.buildIndex; }
        }
    }

    public partial class SceneManager
    {
        static readonly List<string> names = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // The host's scene: LoadScene(name) runs build after clearing the old scene's objects.
        public static void RegisterScene(string name, Action build)
        {
            if (!names.Contains(name))
            {
                names.Add(name);
            }
            builders[name] = build;
        }

        internal static string NameOf(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < names.Count ? names[buildIndex] : "Scene" + buildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeScene);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.loadedScenes.Find(s => s.name == name));
        }

        // Outside a frame (the host) the scene loads at once; during a frame it loads at the next one.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Engine.inFrame)
            {
                new AsyncOperation(() => Load(sceneName, mode));
            }
            else
            {
                Load(sceneName, mode);
            }
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(NameOf(sceneBuildIndex), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return new AsyncOperation(() => Load(sceneName, mode));
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            // In this stub, a name that was never registered still loads, as an empty scene with
            // build index -1. Unity reports an error and loads nothing for a scene that is not in
            // the build.
            SceneData scene = new SceneData { name = sceneName, buildIndex = names.IndexOf(sceneName) };
            if (mode == LoadSceneMode.Single)
            {
                Engine.DestroyScenes(s => s != Engine.DdolScene);
                Engine.loadedScenes.Clear();
                Engine.activeScene = scene;
            }
            Engine.loadedScenes.Add(scene);
            if (builders.TryGetValue(sceneName, out Action build))
            {
                SceneData outer = Engine.buildingScene;
                Engine.buildingScene = scene;
                try
                {
                    build();
                }
                finally
                {
                    Engine.buildingScene = outer;
                }
            }
        }

        // Destroys the scene's objects now; another loaded scene becomes the active one.
        public static bool UnloadScene(string sceneName)
        {
            SceneData scene = Engine.loadedScenes.Find(s => s.name == sceneName);
            if (scene is null || Engine.loadedScenes.Count == 1)
            {
                return false;
            }
            Engine.DestroyScenes(s => s == scene);
            Engine.loadedScenes.Remove(scene);
            if (Engine.activeScene == scene)
            {
                Engine.activeScene = Engine.loadedScenes[0];
            }
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // In this stub, a child object or a scene without data is silently ignored. Unity
            // reports an error when the object is not a root.
            if (go is not null && go.transform.parentTransform is null && scene.data is not null)
            {
                go.ownScene = scene.data;
            }
        }
    }
}
