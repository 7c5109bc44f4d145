using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 选关列表的一个关卡
    /// </summary>
    public class LevelItemMono : MonoBehaviour
    {
        /// <summary>
        /// 皇冠图标的位置
        /// </summary>
        public RectTransform typeRect;
    }
}
