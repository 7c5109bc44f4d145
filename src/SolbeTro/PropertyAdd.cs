/*
 * Looks up per-run bonuses by PropertyAddType in two dictionaries that other code fills. Every
 * getter treats a missing type as 0, so callers never need to check for keys.
 */
using System.Collections.Generic;

namespace SolbeTro
{
    /// <summary>
    /// 本局的属性加成（技能、伙伴、道具给出）：每种 PropertyAddType 一个数值加成和一个百分比加成，没有的为 0
    /// </summary>
    public class PropertyAdd
    {
        public Dictionary<PropertyAddType, float> fixedAdd = new Dictionary<PropertyAddType, float>();
        public Dictionary<PropertyAddType, float> percentAdd = new Dictionary<PropertyAddType, float>();

        /// <summary> 数值加成 </summary>
        public float GetPropertyAdd(PropertyAddType type)
        {
            float value;
            return fixedAdd.TryGetValue(type, out value) ? value : 0;
        }

        /// <summary> 百分比加成，0.2 即 20% </summary>
        public float GetPercentAdd(PropertyAddType type)
        {
            float value;
            return percentAdd.TryGetValue(type, out value) ? value : 0;
        }

        /// <summary> 开关类加成：数值加成不为 0 即开启 </summary>
        public bool GetFixedAddEnabled(PropertyAddType type)
        {
            // A negative bonus also counts as enabled; only an absent entry or an exact 0 reads as
            // off.
            return GetPropertyAdd(type) != 0;
        }
    }
}
