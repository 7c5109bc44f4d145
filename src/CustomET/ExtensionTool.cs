/*
 * Provides string-to-value conversions for table text, plus helpers that search a transform
 * hierarchy downward by child name or upward by component type. The number parsers return 0 on
 * failure instead of throwing, while ToArray and ToEnum throw on bad input.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace CustomET
{
    /// <summary>
    /// 字符串转换与查找子物体的扩展方法
    /// </summary>
    public static class ExtensionTool
    {
        /// <summary>
        /// 转 int，不是整数时为 0
        /// </summary>
        public static int ToInt(this string str)
        {
            int value;
            // TryParse leaves value at 0 on failure, so null, empty, "abc", "2.5" or an
            // out-of-range number such as "99999999999" all give 0.
            int.TryParse(str, out value);
            return value;
        }

        /// <summary>
        /// 转 long，不是整数时为 0
        /// </summary>
        public static long ToLong(this string str)
        {
            long value;
            // Same rule as ToInt: anything that is not a valid long, including null or empty,
            // gives 0.
            long.TryParse(str, out value);
            return value;
        }

        /// <summary>
        /// "true"/"false"（不分大小写），否则按整数非 0 为真
        /// </summary>
        public static bool ToBool(this string str)
        {
            bool value;
            if (bool.TryParse(str, out value))
            {
                return value;
            }
            // The fallback goes through ToInt, so "1" or "-3" gives true, and "0", "abc" or empty
            // gives false.
            return str.ToInt() != 0;
        }

        /// <summary>
        /// 按分隔符拆开并逐个转换，例如 "100|2".ToArray&lt;float&gt;('|')
        /// </summary>
        public static T[] ToArray<T>(this string str, char split)
        {
            string[] parts = str.Split(split);
            T[] result = new T[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // The invariant culture makes "2.5" read as two and a half on any device locale. A
                // part that cannot convert throws, including the empty part produced by "1||2".
                // Example: "100|2" with '|' gives {100, 2}.
                result[i] = (T)Convert.ChangeType(parts[i], typeof(T), CultureInfo.InvariantCulture);
            }
            return result;
        }

        /// <summary>
        /// 按名称转枚举
        /// </summary>
        public static T ToEnum<T>(this string str) where T : struct
        {
            // Enum.Parse is case-sensitive here and throws on a null or unknown name rather than
            // returning a default.
            return (T)Enum.Parse(typeof(T), str);
        }

        /// <summary>
        /// 深度优先查找名为 name 的子孙物体（不含自身），找不到为 null
        /// </summary>
        public static Transform FindChildByName(this Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                // The search descends into a child before checking that child's later siblings. A
                // deeper match under an earlier child therefore wins over a shallower match under
                // a later one.
                Transform found = FindChildByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// This overload has no this modifier, so it must be called as a normal static method with
        /// a GameObject.
        /// </summary>
        public static Transform FindChildByName(GameObject parent, string name)
        {
            return FindChildByName(parent.transform, name);
        }

        /// <summary>
        /// 从自身开始向上找第一个带 T 组件的物体
        /// </summary>
        public static T FindComponentInParents<T>(this Transform transform) where T : Component
        {
            // The walk starts at the transform itself, so a component on the starting object is
            // found before any on its parents. It ends after the root, whose parent is null.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }
    }
}
