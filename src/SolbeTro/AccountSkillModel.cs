using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 账号技能：等级由账号等级决定（AccountLevel 表的 SkillLevel）
    /// </summary>
    public class AccountSkillModel : Singleton<AccountSkillModel>
    {
        public int AccountSkillLevel()
        {
            int level = Singleton<DBMgr>.Instance.GetGameInfo("GameLevel").ToInt();
            // A saved GameLevel with no row in the AccountLevel table throws KeyNotFoundException.
            return Singleton<DBMgr>.Instance.GetConfigDic("AccountLevel")[level]["SkillLevel"].ToInt();
        }
    }
}
