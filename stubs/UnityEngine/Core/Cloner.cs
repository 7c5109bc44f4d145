// Stand-in for the Unity engine (UnityEngine): the deep copy behind Object.Instantiate, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copies an object with its children and components. Fields copied: all of the engine's own, and of
    // the game's classes those Unity serializes (public or [SerializeField]: values, Objects, arrays and
    // lists, [Serializable] classes). References into the copied hierarchy point at the copies; a
    // delegate is kept only when its target is an Object (then remapped), as Unity keeps persistent listeners.
    internal static class Cloner
    {
        internal static object NewInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object plain = (Object)NewInstance(original.GetType());
                map[original] = plain;
                CopyFields(original, plain, map);
                plain.objectName = original.objectName + "(Clone)";
                return plain;
            }
            List<Component[]> pairs = new List<Component[]>();
            List<GameObject> made = new List<GameObject>();
            GameObject root = Shell(source, map, pairs, made);
            root.objectName = source.objectName + "(Clone)";
            foreach (Component[] pair in pairs)
            {
                CopyFields(pair[0], pair[1], map);
            }
            Transform t = root.transform;
            Transform st = source.transform;
            t.localScale = st.localScale;
            if (placed)
            {
                t.localPosition = position;
                t.localRotation = rotation;
            }
            else if (parent is null || worldSpace)
            {
                t.localPosition = st.position;
                t.localRotation = st.rotation;
            }
            else
            {
                t.localPosition = st.localPosition;
                t.localRotation = st.localRotation;
            }
            root.ownScene = Engine.TargetScene;
            if (parent is not null)
            {
                t.Link(parent, placed || worldSpace);
            }
            foreach (GameObject go in made)
            {
                go.isAsset = false;
                Engine.objects.Add(go);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        Engine.behaviours.Add(mb);
                    }
                }
            }
            Engine.ActiveChanged(root, true);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject Shell(GameObject source, Dictionary<object, object> map, List<Component[]> pairs, List<GameObject> made)
        {
            GameObject go = new GameObject(source.objectName, true);
            go.components.Clear();
            go.tag = source.tag;
            go.layer = source.layer;
            go.selfActive = source.selfActive;
            map[source] = go;
            made.Add(go);
            foreach (Component c in source.components)
            {
                Component copy = (Component)NewInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new[] { c, copy });
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Shell(child.gameObject, map, pairs, made);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static bool IsEngineType(Type t)
        {
            return t.Namespace is not null && t.Namespace.StartsWith("UnityEngine");
        }

        static bool IsFrameworkType(Type t)
        {
            string assembly = t.Assembly.FullName;
            return assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly.StartsWith("netstandard");
        }

        // What Unity serializes in the game's own classes.
        static bool Serializable(Type t)
        {
            // In this stub every value type passes, and arrays or lists of arrays or lists pass by
            // recursion. Unity skips a struct without [Serializable] and does not serialize nested
            // arrays or lists.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t is not null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool user = !IsEngineType(t) && !IsFrameworkType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (user && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)))
                    {
                        continue;
                    }
                    if (TryCopy(f.GetValue(from), map, out object value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        // False: leave the copy's own value (a delegate that cannot be carried over).
        static bool TryCopy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null field stays null in the copy here, while Unity's serializer gives a null
            // array, list or [Serializable] class field a new empty value.
            if (value is null || map.TryGetValue(value, out result))
            {
                return true;
            }
            result = value;
            Type t = value.GetType();
            if (value is Object || value is string || t.IsValueType || value is MemberInfo)
            {
                return true;
            }
            if (value is Delegate d)
            {
                Delegate kept = null;
                foreach (Delegate one in d.GetInvocationList())
                {
                    if (one.Target is Object target)
                    {
                        object mapped = map.TryGetValue(target, out object m) ? m : target;
                        kept = Delegate.Combine(kept, Delegate.CreateDelegate(t, mapped, one.Method));
                    }
                }
                result = kept;
                return kept is not null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), map, out object item))
                    {
                        copy.SetValue(item, i);
                    }
                }
                result = copy;
                return true;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object element in list)
                {
                    if (TryCopy(element, map, out object item))
                    {
                        copy.Add(item);
                    }
                }
                result = copy;
                return true;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in dict)
                {
                    if (TryCopy(e.Value, map, out object item))
                    {
                        copy[e.Key] = item;
                    }
                }
                result = copy;
                return true;
            }
            if (IsFrameworkType(t))
            {
                return true;
            }
            object obj = NewInstance(t);
            // The map keeps a plain class instance that two fields share as one shared instance in
            // the copy. Unity serializes such instances inline, so its clone gets a separate
            // instance for each field.
            map[value] = obj;
            CopyFields(value, obj, map);
            result = obj;
            return true;
        }
    }
}
