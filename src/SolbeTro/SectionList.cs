/*
 * Keeps the track as sections laid end to end along x. Each new section is a fresh copy of the
 * next prefab in turn, placed sectionLength after the current last one. The two collider checks
 * only test whether a collider sits under the last section; Enter also needs a section before it,
 * which RecyclePreSection then destroys. Call CreateNextSection once to lay the first section at
 * startPos.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 一条赛道上在用的赛段，按前后顺序。角色碰到最后一段的终点（RoadEnd）时在它后面接上下一段，
    /// 碰到最后一段的起点（RoadStart）时回收它前面的赛段。回收的赛段销毁，每次接上的都是模板的新实例。
    /// </summary>
    public class SectionList
    {
        /// <summary> 赛段模板，依次循环使用 </summary>
        public List<Transform> prefabs = new List<Transform>();
        /// <summary> 每段的长度（沿 x） </summary>
        public float sectionLength = 50f;
        /// <summary> 第一段的位置 </summary>
        public Vector3 startPos = Vector3.zero;
        /// <summary> 在用的赛段 </summary>
        public List<Transform> sections = new List<Transform>();

        /// <summary>
        /// Counts every section ever created and is taken modulo prefabs.Count, so with 3 prefabs
        /// the order is 0, 1, 2, 0, 1 and so on.
        /// </summary>
        private int nextPrefab;

        /// <summary> 是最后一段的起点，且它前面还有赛段可回收 </summary>
        public bool IsSectionEnterCollider(Transform col)
        {
            // Count > 1 means there is at least one section before the last for RecyclePreSection
            // to remove.
            return sections.Count > 1 && IsInSection(col, sections[sections.Count - 1]);
        }

        /// <summary> 是最后一段的终点 </summary>
        public bool IsSectionLeaveCollider(Transform col)
        {
            return sections.Count > 0 && IsInSection(col, sections[sections.Count - 1]);
        }

        private bool IsInSection(Transform col, Transform section)
        {
            // Walks up from the collider through its parents, so a collider nested at any depth
            // under the section counts; a null col gives false.
            for (Transform t = col; t != null; t = t.parent)
            {
                if (t == section)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary> 回收最后一段之前的所有赛段 </summary>
        public void RecyclePreSection()
        {
            // Always removes from the front and leaves only the last section; with 0 or 1 sections
            // it does nothing.
            while (sections.Count > 1)
            {
                Transform section = sections[0];
                sections.RemoveAt(0);
                GameObject.Destroy(section.gameObject);
            }
        }

        /// <summary>
        /// 在最后一段后面（没有时在 startPos）接上下一个模板的新赛段，其上的物品按模板摆放并重置
        /// </summary>
        public Transform CreateNextSection()
        {
            // An empty prefabs list makes the integer modulo divide by zero and throw.
            Transform prefab = prefabs[nextPrefab % prefabs.Count];
            nextPrefab++;
            Transform section = GameObject.Instantiate(prefab);
            section.name = prefab.name;
            // Example: a last section at x=100 with sectionLength 50 puts the new one at x=150,
            // with the same y and z.
            section.position = sections.Count > 0 ? sections[sections.Count - 1].position + Vector3.right * sectionLength : startPos;
            // Activates the copy, so a prefab kept inactive as a template still shows up.
            section.gameObject.SetActive(true);
            sections.Add(section);
            // Runs after SetActive(true) because GetComponentsInChildren skips inactive objects by
            // default; items on children that are themselves inactive still get no Init.
            foreach (ItemBase item in section.GetComponentsInChildren<ItemBase>())
            {
                item.Init();
            }
            return section;
        }
    }
}
