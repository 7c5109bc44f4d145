/*
 * Stores the most recently awakened instance in a static field for global lookup.
 */
using UnityEngine;

/// <summary>
/// 飘血提示
/// </summary>
public class HUDTextParent : MonoBehaviour 
{
    /// <summary>
    ///单例 
    /// </summary>
    public static HUDTextParent _instance;

    void Awake()
    {
        _instance = this;
    }

}
