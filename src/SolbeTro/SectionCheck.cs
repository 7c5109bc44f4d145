/*
 * Reacts when this object's trigger touches road markers. A section's start marker recycles the
 * previous section, and its end marker creates the next one, both through SectionMgr's current
 * section list.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 检测玩家进入赛道
    /// </summary>
    public class SectionCheck : MonoBehaviour
    {
        /// <summary>
        /// This field is static, so every instance shares the last marker acted on, and touching
        /// that same marker again does nothing.
        /// </summary>
        [HideInInspector]
        public static Collider preCollider = null;

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("RoadStart"))
            {
                //也许会同时检测到上一个的Start和当前的End
                if (SectionMgr.Instance.CurSectionList.IsSectionEnterCollider(col.transform))
                {
                    // Start and end markers share this check, so a repeated touch of either marker
                    // is skipped.
                    if (col == preCollider)
                        return;

                    preCollider = col;

                    //回收上一赛段
                    SectionMgr.Instance.CurSectionList.RecyclePreSection();
                }
            }
            else if (col.CompareTag("RoadEnd"))
            {
                if (SectionMgr.Instance.CurSectionList.IsSectionLeaveCollider(col.transform))
                {
                    if (col == preCollider)
                        return;

                    preCollider = col;

                    //创建下一赛段
                    SectionMgr.Instance.CurSectionList.CreateNextSection();
                }
            }
        }
    }
}
