using System.Collections.Generic;

namespace SolbeTro
{
    /// <summary>
    /// 常用配置，Init 时从配置表读入（UIManager.Awake 调用）
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// 加载界面小贴士，Id 1..Count（LoadingText 表 Text 列）
        /// </summary>
        public Dictionary<int, string> LoadingText;

        /// <summary>
        /// 角色随机说话，Id 1..Count，换行写作 \n（TalkingText 表 Text 列）
        /// </summary>
        public Dictionary<int, string> TalkingText;

        /// <summary>
        /// 加成说明的格式串，按加成 Id，{0} 填数量（PropConfig 表 Format 列）
        /// </summary>
        public Dictionary<int, string> PropConfig;

        /// <summary>
        /// 图标，按物品 Id（ItemConfig 表：Icon）
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> ItemConfig;

        /// <summary>
        /// 限时任务说明与目标，按 TimeLimitsTaskType（TimeLimitsInfo 表：Dec 中的 X 换成 Target）
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> TimeLimitsInfo;

        public void Init()
        {
            DBMgr db = Singleton<DBMgr>.Instance;
            LoadingText = Column(db.GetConfigDic("LoadingText"), "Text");
            TalkingText = Column(db.GetConfigDic("TalkingText"), "Text");
            PropConfig = Column(db.GetConfigDic("PropConfig"), "Format");
            ItemConfig = db.GetConfigDic("ItemConfig");
            TimeLimitsInfo = db.GetConfigDic("TimeLimitsInfo");
        }

        private static Dictionary<int, string> Column(Dictionary<int, Dictionary<string, string>> table, string column)
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            foreach (KeyValuePair<int, Dictionary<string, string>> kv in table)
            {
                dic[kv.Key] = kv.Value[column];
            }
            return dic;
        }
    }
}
