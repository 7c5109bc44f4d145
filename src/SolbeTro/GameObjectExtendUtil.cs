/*
 * Extension that gives a transform and its whole hierarchy one layer.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// GameObject 扩展
    /// </summary>
    public static class GameObjectExtendUtil
    {
        /// <summary>
        /// 设置自身及所有子孙物体的层
        /// </summary>
        public static void SetLayerRecursive(this Transform transform, int layer)
        {
            transform.gameObject.layer = layer;
            // GetChild also returns inactive children, so they change too; the recursion goes as
            // deep as the hierarchy.
            for (int i = 0; i < transform.childCount; i++)
            {
                SetLayerRecursive(transform.GetChild(i), layer);
            }
        }
    }
}
