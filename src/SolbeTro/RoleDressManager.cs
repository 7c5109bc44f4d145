/*
 * Switches which outfit pieces are visible under the first child of this object, with one piece
 * per part: head, body, hand and foot. Awake records the pieces active at start as defaults, keyed
 * by name suffix. InitRoleDress applies a player's list and falls back to those defaults for any
 * part the list leaves out. Both paths end in the private overload, which toggles the children.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 更换人物部件
    /// </summary>
    public class RoleDressManager : MonoBehaviour
    {
        public Dictionary<string, Transform> DefalutDress;

        void Awake()
        {
            InitDefalutDress();
        }

        private void InitDefalutDress()
        {
            DefalutDress = new Dictionary<string, Transform>();

            Transform Bip001 = transform.GetChild(0);
            for (int i = 0; i < Bip001.childCount; i++)
            {
                Transform child = Bip001.GetChild(i);
                if (child.gameObject.activeInHierarchy)
                {
                    if (child.name.IndexOf('_') > 0)
                    {
                        string childName = child.name;
                        // The key is the name from the first underscore onward, so "Role01_head"
                        // gives "_head"; the check above skips names that start with an
                        // underscore.
                        string childKey = childName.Substring(childName.IndexOf('_'), childName.Length - childName.IndexOf('_'));

                        // TryAdd keeps the first active piece found for a suffix and ignores later
                        // ones.
                        DefalutDress.TryAdd(childKey,child);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化用户装备
        /// </summary>
        public void InitRoleDress(List<DressInfo> list)
        {
            // These are the suffixes that still have no outfit; each one is removed once a listed
            // model name contains it.
            List<string> endList = new List<string> { "_head", "_body", "_hand", "_foot" };
            //调用初始化
            for (int i = 0; i < list.Count; i++)
            {
                //1:head,2:body,3:hand,4:foot
                SetRoleDress(list[i].partType, list[i].model);

                //去除初始化类型
                for (int j = endList.Count - 1; j >= 0; j--)
                {
                    if (list[i].model.Contains(endList[j]))
                    {
                        endList.Remove(endList[j]);
                    }
                }
            }

            //初始化其余类型
            for (int i = 0; i < endList.Count; i++)
            {
                // This indexer throws if Awake recorded no default for the suffix.
                SetRoleDress(endList[i], DefalutDress[endList[i]].name);
            }
        }

        /// <summary>
        /// 换装
        /// </summary>
        /// <param name="type">枚举类型</param>
        /// <param name="dressName">装备名称</param>
        public void SetRoleDress(int type, string dressName)
        {
            // A type outside 1..4 or an empty name leaves the outfit unchanged.
            if (type < 1 || type > 4 || string.IsNullOrEmpty(dressName))
                return;

            string partName = string.Empty;

            switch (type)
            {
                case 1:
                    partName = "_head";
                    break;
                case 2:
                    partName = "_body";
                    break;
                case 3:
                    partName = "_hand";
                    break;
                case 4:
                    partName = "_foot";
                    break;
                default:
                    break;
            }

            // "0" means restore the default piece recorded for that part.
            if (dressName == "0")
            {
                SetRoleDress(partName, DefalutDress[partName].name);
            }
            else
            {
                SetRoleDress(partName, dressName);
            }
        }

        private void SetRoleDress(string partName, string dressName)
        {
            Transform Bip001 = transform.GetChild(0);
            Transform oldChild = null;
            bool avaiable = false;

            for (int i = 0; i < Bip001.childCount; i++)
            {
                Transform child = Bip001.GetChild(i);
                string childName = child.name;

                // Matching is by substring, so every child whose name contains the suffix belongs
                // to the part's group.
                if (childName.Contains(partName))
                {
                    if (child.gameObject.activeInHierarchy)
                    {
                        oldChild = child;
                    }
                    // Only the exact requested piece is shown; the rest of the group is hidden.
                    child.gameObject.SetActive(childName == dressName);

                    if (childName == dressName)
                    {
                        avaiable = true;
                    }
                }
            }

            // If no child matched the name, the piece that was active before is shown again so the
            // part is not left empty.
            if (!avaiable)
            {
                oldChild.gameObject.SetActive(true);
                Debug.LogError("no dress named \"" + dressName + "\".");
            }
        }
    }
}
