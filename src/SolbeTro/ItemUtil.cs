/*
 * Single entry point for granting items by id, or taking them away with a negative count. Ids 1–7
 * change UIContext fields. Other ids have a base subtracted and go to saved DBMgr tables in a
 * fixed order: open props, then partner pieces, then partner unlocks. Unknown ids throw.
 */
using System;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 发放物品（count 为负即扣除）。物品 Id 见 Item 表：1 金币、2 宝石、3 体力、4 荣耀、5 幸运、6 时装碎片、
    /// 7 伙伴碎片（万能）、101.. 开局道具、21001.. 伙伴、31001.. 伙伴的碎片
    /// </summary>
    public static class ItemUtil
    {
        /// <summary>
        /// Subtracting a base from the id gives the key in its saved table; for example, 101
        /// becomes OpenPropCount key 1.
        /// </summary>
        private const int OpenPropBase = 100;
        private const int PartnerBase = 21000;
        private const int PartnerPieceBase = 31000;

        /// <summary>
        /// 账号数值加到 UIContext 上（由它的监听保存），道具、伙伴直接保存
        /// </summary>
        public static void Add(int id, int count = 1)
        {
            UIContext ui = MonoSingletonBase<ContextMgr>.Instance.UI;
            switch (id)
            {
                case 1:
                    ui.Gold += count;
                    return;
                case 2:
                    ui.Gem += count;
                    return;
                case 3:
                    ui.Power += count;
                    return;
                case 4:
                    ui.Glory += count;
                    return;
                case 5:
                    ui.Luck += count;
                    return;
                case 6:
                    ui.DressPieceCount += count;
                    return;
                case 7:
                    ui.PartnerPieceCount += count;
                    return;
            }
            // Order matters: 31005 is first tried as OpenPropCount key 30905, and only if that key
            // is absent as PartnerPiece key 5.
            if (AddPublicInfo("OpenPropCount", id - OpenPropBase, count) || AddPublicInfo("PartnerPiece", id - PartnerPieceBase, count))
            {
                return;
            }
            DBMgr db = Singleton<DBMgr>.Instance;
            string level;
            // Example: 21003 looks up PartnerLevel key 3. count plays no part here, so a negative
            // count does not remove a partner.
            if (!db.GetPublicInfoDict("PartnerLevel").TryGetValue(id - PartnerBase, out level))
            {
                throw new ArgumentException("unknown item id " + id);
            }
            // 解锁伙伴（1 级）并设为当前伙伴；已拥有的不变
            if (level.ToInt() == 0)
            {
                db.SavePublicInfo("PartnerLevel", id - PartnerBase, "1");
                ui.Partner = id;
            }
        }

        public static void Add(string id, int count = 1)
        {
            Add(id.ToInt(), count);
        }

        /// <summary>
        /// PropType 的值就是物品 Id
        /// </summary>
        public static void Add(PropType type, int count = 1)
        {
            Add((int)type, count);
        }

        /// <summary>
        /// 把 count 加到 name 的 id 项上；没有这一项时返回 false
        /// </summary>
        private static bool AddPublicInfo(string name, int id, int count)
        {
            DBMgr db = Singleton<DBMgr>.Instance;
            string value;
            if (!db.GetPublicInfoDict(name).TryGetValue(id, out value))
            {
                return false;
            }
            // Example: a stored 2 with count -1 saves "1".
            db.SavePublicInfo(name, id, (value.ToInt() + count).ToString());
            return true;
        }
    }
}
