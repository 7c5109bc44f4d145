/*
 * Handles loot in boss space. Each drop credits coins and items to the account at once, then hands
 * a reusable BossDropItemsList the template, position and counts to scatter the visuals. Monster
 * kills reach Drop through DropItem_killMons. The Item table is loaded on the first Drop and later
 * serves GetItemSprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// boss空间中的掉落：被杀的怪物和被打死的boss在原地散开金币、银币和物品，离开空间时飞回角色。
    /// 掉落的金币在掉落时计入本局金币，物品在掉落时加到账户。
    /// </summary>
    public class DropItemMgr : MonoSingletonBase<DropItemMgr>
    {
        /// <summary> Item表，按物品id，第一次掉落时读入 </summary>
        public Dictionary<int, Dictionary<string, string>> allItemsList;
        /// <summary> 一个掉落物的模板：SpriteRenderer，子物体 ChipFlag（碎片标记，也有 SpriteRenderer）；为空时自动生成 </summary>
        public Transform TempItem;
        /// <summary> 完美击杀掉的金币数，每次击杀掉的银币数 </summary>
        public int perfectGoldCount = 1, killSilverCount = 2;
        /// <summary> 一枚金币、银币值多少本局金币 </summary>
        public int goldValue = 5, silverValue = 1;
        /// <summary>
        /// Spread radius passed to every BossDropItemsList.Init.
        /// </summary>
        public float dropRadius = 1f;

        /// <summary>
        /// Scatter groups kept for reuse; an inactive one counts as free.
        /// </summary>
        private List<BossDropItemsList> dropLists = new List<BossDropItemsList>();

        /// <summary>
        /// 怪物被杀时掉落：只在boss空间中，完美击杀多掉金币
        /// </summary>
        public void DropItem_killMons(MonsterObs mons)
        {
            if (!GameInfo.Instance.isBossSpace)
            {
                return;
            }
            // Example with defaults: a perfect kill drops 1 gold and 2 silver, any other kill 0
            // gold and 2 silver.
            int gold = mons.killType == KillType.Prefect ? perfectGoldCount : 0;
            Drop(mons.transform.position, gold, killSilverCount);
        }

        /// <summary>
        /// 在 pos 散开掉落物；有 Occultbuff_silver2coin 加成时银币都变成金币
        /// </summary>
        public void Drop(Vector3 pos, int goldCount, int silverCount, params int[] itemIds)
        {
            if (allItemsList == null)
            {
                allItemsList = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            }
            // Example with defaults: 1 gold and 2 silver become 3 gold and 0 silver, so CurCoin
            // gains 15 instead of 7.
            if (GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Occultbuff_silver2coin))
            {
                goldCount += silverCount;
                silverCount = 0;
            }
            // Totals are credited here at drop time, independent of the scattered objects created
            // below.
            GameInfo.Instance.AccountCheck.CurCoin += goldCount * goldValue + silverCount * silverValue;
            foreach (int id in itemIds)
            {
                ItemUtil.Add(id);
            }

            // The null check skips destroyed entries, and a group that is still active is treated
            // as busy.
            BossDropItemsList list = dropLists.Find(l => l != null && !l.gameObject.activeSelf);
            if (list == null)
            {
                list = new GameObject("BossDropItemsList").AddComponent<BossDropItemsList>();
                dropLists.Add(list);
            }
            // Set on every reuse, not only on creation.
            list.DropItemManager = this;
            list.Init(GetTempItem(), pos, dropRadius, goldCount, silverCount, itemIds);
        }

        private Transform GetTempItem()
        {
            // The generated template stays inactive so it is never shown on its own.
            if (TempItem == null)
            {
                GameObject item = new GameObject("DropItem");
                item.AddComponent<SpriteRenderer>();
                GameObject flag = new GameObject("ChipFlag");
                flag.AddComponent<SpriteRenderer>();
                flag.transform.SetParent(item.transform);
                item.SetActive(false);
                TempItem = item.transform;
            }
            return TempItem;
        }

        /// <summary> 物品的图标路径（Item表 Icon），表中没有的用 id </summary>
        public string GetItemSprite(int id)
        {
            Dictionary<string, string> row;
            // Reads allItemsList, which only Drop fills, so at least one Drop must have run first.
            return allItemsList.TryGetValue(id, out row) ? row["Icon"] : id.ToString();
        }
    }
}
