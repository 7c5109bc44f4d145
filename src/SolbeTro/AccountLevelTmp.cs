/*
 * Adds gained experience to the stored running total, then pushes the recomputed level and
 * progress into the shared UI context.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 选关界面的账号经验条：加经验并更新账号等级与经验百分比
    /// </summary>
    public class AccountLevelTmp : MonoBehaviour
    {
        /// <summary>
        /// 总经验（GameExpTmp）加上 exp，按等级表换算后写入 UIContext.Level/Percent（由其监听保存）
        /// </summary>
        public void AddExp(int exp)
        {
            // A missing or non-numeric stored total counts as 0, so the first call stores just
            // exp.
            int total = Singleton<DBMgr>.Instance.GetGameInfo("GameExpTmp").ToInt() + exp;
            Singleton<DBMgr>.Instance.SaveGameInfo("GameExpTmp", total.ToString());
            int level;
            float percent;
            Singleton<AccountLevelModel>.Instance.GetLevelAndPrecent(total, out level, out percent);
            UIContext ui = MonoSingletonBase<ContextMgr>.Instance.UI;
            ui.Level = level;
            ui.Percent = percent;
        }
    }
}
