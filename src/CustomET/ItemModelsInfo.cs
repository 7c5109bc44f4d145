/*
 * Plain data record for one attached asset. It keeps the table's text fields as strings and its
 * local transform values as vectors.
 */
using UnityEngine;

namespace CustomET
{
    /// <summary>
    /// 物品上挂的一个模型/图片/音效（AssetType 为 SolbeTro.AssetType 的名称）
    /// </summary>
    public class ItemModelsInfo
    {
        public string Name;
        public string AssetType;
        public string ItemId;
        public Vector3 LocalPos;
        public Vector3 LocalRot;
        public Vector3 LocalScal;
    }
}
