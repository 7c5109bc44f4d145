/*
 * Lazy singleton for components. The first Instance access reuses a live T in the scene, or else
 * creates a host object that persists across scene loads.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour 单例：取场景里已有的那个，没有就新建 "(Singleton)" + 类型全名 的物体（切场景不销毁）
/// </summary>
public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // This lookup also reruns after the cached object is destroyed, because Unity's
                // null check treats destroyed objects as null.
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject("(Singleton)" + typeof(T));
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }

    public virtual void Init()
    {
    }
}
