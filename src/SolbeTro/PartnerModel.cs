/*
 * Builds and updates the partner screen from the Item config table and two saved per-partner
 * dictionaries. Init rebuilds the registered PartnerContext list with one entry per saved
 * PartnerLevel key, so a PartnerContext must be constructed first. SavePartnerLevel then changes
 * one entry and writes both its pieces and its level back. PartnerLevelData and GetGiftDec supply
 * upgrade costs and bonus text, and GetPartnerCount counts owned partners from the saved levels.
 */
using System.Collections.Generic;
using System.Linq;
using CustomET;
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// 伙伴数据：PartnerLevel 表（Id = 伙伴序号 * 100 + 等级），保存的 PartnerLevel（序号 -> 等级，0 未拥有）
    /// 和 PartnerPiece（序号 -> 碎片数）
    /// </summary>
    public class PartnerModel : Singleton<PartnerModel>
    {
        /// <summary>
        /// 按保存的伙伴序号填充登记的伙伴界面：名称、图标、品质取 Item 表的伙伴（21000 + 序号），碎片是 31000 + 序号
        /// </summary>
        public void Init()
        {
            DBMgr db = Singleton<DBMgr>.Instance;
            Dictionary<int, Dictionary<string, string>> items = db.GetConfigDic("Item");
            Dictionary<int, string> pieces = db.GetPublicInfoDict("PartnerPiece");
            Collection<PartnerItemContext> partnerItems = MonoSingletonBase<ContextMgr>.Instance.Partner.partnerItems;
            // Clearing first makes repeated calls rebuild the list instead of appending
            // duplicates.
            partnerItems.Clear();
            // Iteration follows the saved dictionary, so only partners with a saved level appear,
            // in that dictionary's order. Each key must also exist as an Item row (21000 + key)
            // and in PartnerPiece, or the indexers throw.
            foreach (KeyValuePair<int, string> kv in db.GetPublicInfoDict("PartnerLevel"))
            {
                // For example, key 3 reads Item row 21003 and sets PieceId to 31003.
                Dictionary<string, string> item = items[21000 + kv.Key];
                PartnerItemContext partner = new PartnerItemContext();
                partner.Index = kv.Key;
                partner.Id = 21000 + kv.Key;
                partner.PieceId = 31000 + kv.Key;
                partner.Trait = item["Trait"].ToInt();
                partner.Name = item["Name"];
                partner.IconImg = ImageLoad.Instance.NewSprite(item["Icon"]);
                // 未拥有（0 级）的按钮是解锁，等级大于 0 时 Level 把它打开
                partner.IsOpen = false;
                partner.Level = kv.Value.ToInt();
                partner.PieceTotal = pieces[kv.Key].ToInt();
                partner.UpdateLevel();
                partnerItems.Add(partner);
            }
        }

        /// <summary>
        /// 升到下一级的花费与加成：PieceCount, GoldCount, Gift1..3, Gift1Count..Gift3Count
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> PartnerLevelData
        {
            get { return Singleton<DBMgr>.Instance.GetConfigDic("PartnerLevel"); }
        }

        /// <summary>
        /// 第 index 项加成的说明（PropConfig 的格式串填入数量），没有加成时为空串
        /// </summary>
        public string GetGiftDec(int index, Dictionary<string, string> dic)
        {
            // For index 2 this reads Gift2 and, when it is nonzero, formats PropConfig[Gift2] with
            // the Gift2Count string as its first argument.
            int gift = dic["Gift" + index].ToInt();
            if (gift == 0)
            {
                return string.Empty;
            }
            return string.Format(Singleton<ConfigData>.Instance.PropConfig[gift], dic["Gift" + index + "Count"]);
        }

        /// <summary>
        /// 已拥有的伙伴数
        /// </summary>
        public int GetPartnerCount()
        {
            // Counts values rather than keys, so a partner saved at level 0 is listed by Init but
            // not counted here.
            return Singleton<DBMgr>.Instance.GetPublicInfoDict("PartnerLevel").Values.Count(level => level.ToInt() > 0);
        }

        /// <summary>
        /// 升一级：扣金币和该伙伴的 piece 个碎片，保存等级与碎片
        /// </summary>
        public void SavePartnerLevel(PartnerItemContext partner, int piece)
        {
            // Gold comes from the partner context, while the piece cost is passed in. For example,
            // with PieceTotal 30, piece 10 and Level 2, this saves 20 pieces and level 3.
            ItemUtil.Add(PropType.Gold, -partner.GoldCount);
            partner.PieceTotal -= piece;
            partner.Level += 1;
            // Both values are saved under the partner's index, pieces first and then level.
            Singleton<DBMgr>.Instance.SavePublicInfo("PartnerPiece", partner.Index, partner.PieceTotal.ToString());
            Singleton<DBMgr>.Instance.SavePublicInfo("PartnerLevel", partner.Index, partner.Level.ToString());
        }
    }
}
