/*
 * Singleton that loads the MonsterData config table on construction and reads per-monster values
 * from it by numeric id and column name. The MonsterType values are the ids used for these
 * lookups, as with Boss in MonsterBossObs.
 */
using System.Collections.Generic;
using CsvDataLib;
using CustomET;

namespace SolbeTro
{
    public class MonsterModel : Singleton<MonsterModel>
    {
        public enum MonsterType
        {
            SLM = 1,
            FlyingSLM = 2,
            SmallCactus = 3,
            LargeCactus = 4,
            Boss = 5,
        }

        #region 数据存出

        private Dictionary<int, Dictionary<string, string>> monsConfig;

        #endregion

        public MonsterModel()
        {
            Init();
        }

        public void Init()
        {
            monsConfig = Singleton<DBMgr>.Instance.GetConfigDic("MonsterData");
        }

        public int GetMonsAtk(int id)
        {
            // Only the attack lookup checks the id, returning 0 when it is missing. The other
            // getters index directly, which throws KeyNotFoundException for an unknown id.
            if (monsConfig.ContainsKey(id))
            {
                return ExtensionTool.ToInt(monsConfig[id]["Att"]);
            }
            return 0;
        }

        public int GetMonsScore(int id)
        {
            return ExtensionTool.ToInt(monsConfig[id]["Score"]);
        }

        public bool GetNormalKillEnabled(int id)
        {
            // Any nonzero value in the column counts as enabled.
            int enabled = ExtensionTool.ToInt(monsConfig[id]["NormalKill"]);
            return enabled != 0;
        }

        public bool GetSkillKillEnabled(int id)
        {
            int enabled = ExtensionTool.ToInt(monsConfig[id]["SkillKill"]);
            return enabled != 0;
        }
    }
}
