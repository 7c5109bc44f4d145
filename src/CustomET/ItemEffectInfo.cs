/*
 * Plain data record for one attached effect: its name and local position, rotation and scale
 * vectors.
 */
using UnityEngine;

namespace CustomET
{
    /// <summary>
    /// 物品上挂的一个特效
    /// </summary>
    public class ItemEffectInfo
    {
        public string Name;
        public Vector3 LocalPos;
        public Vector3 LocalRot;
        public Vector3 LocalScal;
    }
}
