/*
 * Reads the Item table's Models and Effects cells and turns each entry into a placement record
 * with name, position, rotation and scale. Both getters share Split, which yields no entries for
 * empty text, and ToVector3, which parses space-separated floats with the invariant culture.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CustomET
{
    /// <summary>
    /// 物品表 Item 的模型与特效摆放
    /// </summary>
    public class ItemData : CsvDataBase<ItemData>
    {
        protected override string TableName
        {
            get { return "Item"; }
        }

        // Models: entries split by ';', fields by '|': Name|AssetType|ItemId|pos|rot|scale, each vector "x y z" (Effects: Name|pos|rot|scale); empty or id 0 (no row) = none.
        public ItemModelsInfo[] GetModelsInfo(int id)
        {
            List<ItemModelsInfo> list = new List<ItemModelsInfo>();
            // An id of 0 skips the row lookup entirely and yields an empty array. Any Models entry
            // with fewer than six '|' fields throws IndexOutOfRangeException.
            foreach (string[] f in Split(id == 0 ? null : GetRow(id)["Models"]))
            {
                ItemModelsInfo info = new ItemModelsInfo();
                info.Name = f[0];
                info.AssetType = f[1];
                info.ItemId = f[2];
                info.LocalPos = ToVector3(f[3]);
                info.LocalRot = ToVector3(f[4]);
                info.LocalScal = ToVector3(f[5]);
                list.Add(info);
            }
            return list.ToArray();
        }

        public ItemEffectInfo[] GetEffectInfo(int id)
        {
            List<ItemEffectInfo> list = new List<ItemEffectInfo>();
            // Effects entries need at least four fields, so "a|0 0 0|0 0 0|1 1 1" is the shortest
            // valid form.
            foreach (string[] f in Split(id == 0 ? null : GetRow(id)["Effects"]))
            {
                ItemEffectInfo info = new ItemEffectInfo();
                info.Name = f[0];
                info.LocalPos = ToVector3(f[1]);
                info.LocalRot = ToVector3(f[2]);
                info.LocalScal = ToVector3(f[3]);
                list.Add(info);
            }
            return list.ToArray();
        }

        private static List<string[]> Split(string text)
        {
            List<string[]> entries = new List<string[]>();
            if (!string.IsNullOrEmpty(text))
            {
                foreach (string entry in text.Split(';'))
                {
                    // Every entry must be non-empty. A trailing ';' would add an entry with a
                    // single empty field, and the getters' field indexing would then fail on it.
                    entries.Add(entry.Split('|'));
                }
            }
            return entries;
        }

        private static Vector3 ToVector3(string text)
        {
            float[] v = text.ToArray<float>(' ');
            // At least three numbers are needed. For example, "0 1.5 0" gives (0, 1.5, 0); extra
            // numbers are ignored, and fewer throw.
            return new Vector3(v[0], v[1], v[2]);
        }
    }
}
