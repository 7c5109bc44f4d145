/*
 * Records, per achievement category, the highest value ever reported.
 */
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 成就进度：AchievementProgress 按成就类别保存达到的最大值
    /// </summary>
    public class AchievementCheckManager : MonoSingletonBase<AchievementCheckManager>
    {
        public void Check(AchievementType type, int value)
        {
            int id = (int)type;
            // The enum's integer value is the PublicInfo Id, and an Id without a stored row
            // throws. Values equal to or below the stored one are not written.
            if (value > Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementProgress")[id].ToInt())
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("AchievementProgress", id, value.ToString());
            }
        }
    }
}
