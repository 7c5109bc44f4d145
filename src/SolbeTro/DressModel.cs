/*
 * Reads the Dress config table against the saved DressState map. It lists a role's worn parts,
 * counts owned dresses and prices fragment exchanges, and both tables are fetched from DBMgr on
 * every call.
 */
using System.Collections.Generic;
using System.Linq;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 装扮数据：Dress 表（RoleId, PartType, Model），保存的 DressState（装扮 Id -> 0 未拥有, 1 拥有, 2 穿着）
    /// </summary>
    public class DressModel : Singleton<DressModel>
    {
        /// <summary>
        /// 角色穿着的装扮
        /// </summary>
        public List<DressInfo> GetWearDress(int roleId)
        {
            // A dress counts as worn only when its row's RoleId matches and its state is 2. Every
            // Dress id must have a DressState entry, because the indexer is used.
            List<DressInfo> list = new List<DressInfo>();
            Dictionary<int, string> states = Singleton<DBMgr>.Instance.GetPublicInfoDict("DressState");
            foreach (KeyValuePair<int, Dictionary<string, string>> kv in Singleton<DBMgr>.Instance.GetConfigDic("Dress"))
            {
                if (kv.Value["RoleId"].ToInt() == roleId && states[kv.Key].ToInt() == 2)
                {
                    DressInfo info = new DressInfo();
                    info.partType = kv.Value["PartType"].ToInt();
                    info.model = kv.Value["Model"];
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// 补足 count 个品质为 trait 的碎片所需的万能碎片：每个碎片按品质计（至少 1）
        /// </summary>
        public int NeedXPiece(int trait, int count)
        {
            // Example: trait 3 with count 4 gives 12, while trait 0 or 1 gives just count.
            return count * (trait > 1 ? trait : 1);
        }

        /// <summary>
        /// 已拥有的装扮数
        /// </summary>
        public int GetDressCount()
        {
            // States 1 (owned) and 2 (worn) both count.
            return Singleton<DBMgr>.Instance.GetPublicInfoDict("DressState").Values.Count(state => state.ToInt() > 0);
        }
    }
}
