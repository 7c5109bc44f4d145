/*
 * Converts an accumulated experience total into an account level by subtracting each level's Exp
 * cost from the AccountLevel table in turn. The remainder becomes the fraction of the current
 * level's cost.
 */
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 账号等级：AccountLevel 表每行为一级，Exp 为升到下一级所需经验
    /// </summary>
    public class AccountLevelModel : Singleton<AccountLevelModel>
    {
        /// <summary>
        /// 总经验换算成等级和当前等级的经验百分比（0-1）；满级时百分比为 1
        /// </summary>
        public void GetLevelAndPrecent(int exp, out int lvl, out float precent)
        {
            Dictionary<int, Dictionary<string, string>> table = Singleton<DBMgr>.Instance.GetConfigDic("AccountLevel");
            lvl = 1;
            // Leveling stops at the last row that has a successor. With costs 100 and 200 and
            // three rows, exp 250 gives level 2 with 150 left, so 150/200 = 0.75. Row 1 must
            // exist.
            while (table.ContainsKey(lvl + 1) && exp >= table[lvl]["Exp"].ToInt())
            {
                exp -= table[lvl]["Exp"].ToInt();
                lvl++;
            }
            int need = table[lvl]["Exp"].ToInt();
            // A cost of 0 yields 1 instead of dividing by zero.
            precent = table.ContainsKey(lvl + 1) && need > 0 ? (float)exp / need : 1f;
        }
    }
}
