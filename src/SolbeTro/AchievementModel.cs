/*
 * Reads endless-mode progress from the same per-category store that AchievementCheckManager
 * raises. Non-numeric text reads as 0.
 */
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 成就数据
    /// </summary>
    public class AchievementModel : Singleton<AchievementModel>
    {
        /// <summary>
        /// 无尽模式成就进度
        /// </summary>
        public int GetWuJinTaskTimes()
        {
            return Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementProgress")[(int)AchievementType.WuJinMoShi].ToInt();
        }
    }
}
