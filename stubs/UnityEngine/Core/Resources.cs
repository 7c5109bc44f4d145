// Stand-in for the Unity engine (UnityEngine): Resources.Load, giving blank placeholders named after the path, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // Without a type: a Texture2D under "Texture...", else a GameObject asset (a prefab).
        public static Object Load(string path)
        {
            return Load(path, path.StartsWith("Texture") ? typeof(Texture2D) : typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
            // In this stub, any path yields an object, made blank on first load and reused after
            // that. Unity returns null when no resource exists at the path.
            if (!loaded.TryGetValue((path, type), out Object asset) || asset.destroyed)
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (type == typeof(GameObject))
                {
                    asset = new GameObject(name, true);
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    GameObject holder = new GameObject(name, true);
                    asset = type.IsAssignableFrom(typeof(Transform)) ? holder.transform : holder.AddComponent(type);
                }
                else
                {
                    asset = (Object)Cloner.NewInstance(type);
                    asset.name = name;
                }
                loaded[(path, type)] = asset;
            }
            return asset;
        }
    }
}
