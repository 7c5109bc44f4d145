/*
 * Loads every role from the Role config table once, at construction, pairing each row with its
 * saved level, and keeps the current role id. The list is sorted by Id and indexed as id - 1, so
 * role ids must run from 1 without gaps. Level changes go through SaveRoleLevel, which updates the
 * RoleInfo and saves it. The current role is saved only by SaveInfoWhenOut. Before a level starts,
 * SelectUsableRole replaces an unowned current role unless a test role was set.
 */
using System.Collections.Generic;
using System.Linq;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 角色数据：Role 表和保存在 RoleLevel（角色 Id -> 等级，0 未拥有）的等级
    /// </summary>
    public class RoleModel : Singleton<RoleModel>
    {
        /// <summary>
        /// 按角色 Id 排列，RoleList[id - 1]
        /// </summary>
        public List<RoleInfo> RoleList = new List<RoleInfo>();

        private int curRoleId;

        /// <summary>
        /// 试玩角色（新手引导），下次进入关卡时不替换
        /// </summary>
        private bool isTestRole;

        public RoleModel()
        {
            Dictionary<int, string> levels = Singleton<DBMgr>.Instance.GetPublicInfoDict("RoleLevel");
            foreach (KeyValuePair<int, Dictionary<string, string>> kv in Singleton<DBMgr>.Instance.GetConfigDic("Role"))
            {
                Dictionary<string, string> row = kv.Value;
                RoleInfo info = new RoleInfo();
                info.Id = kv.Key;
                // Every Role key needs a saved RoleLevel entry; a missing one makes the indexer
                // throw.
                info.Level = levels[kv.Key].ToInt();
                info.Name = row["Name"];
                info.BuyDec = row["BuyDec"];
                info.BuyLevel = row["BuyLevel"].ToInt();
                info.GoldCost = row["GoldCost"].ToInt();
                info.ZhaohuanCost = row["ZhaohuanCost"].ToInt();
                info.ZhaohuanCostType = row["ZhaohuanCostType"].ToInt();
                info.SkillDec = row["SkillDec"];
                info.Gift1 = row["Gift1"].ToInt();
                info.Gift1Count = row["Gift1Count"].ToInt();
                info.Gift2 = row["Gift2"].ToInt();
                info.Gift2Count = row["Gift2Count"].ToInt();
                info.PrefabName = row["PrefabName"];
                info.SoundShow = row["SoundShow"];
                info.BaseLife = row["Life"].ToInt();
                info.LifeUp = row["LifeUp"].ToInt();
                RoleList.Add(info);
            }
            // Sorting makes RoleList[id - 1] valid whatever the table order, as long as the ids
            // run from 1 without gaps.
            RoleList.Sort((a, b) => a.Id.CompareTo(b.Id));
            // Assigned to the field rather than the property, so construction never touches the UI
            // context.
            curRoleId = Singleton<DBMgr>.Instance.GetGameInfo("CurRoleId").ToInt();
            // Any saved id outside 1..RoleList.Count falls back to role 1; for example, with 5
            // roles a saved 7 becomes 1.
            if (curRoleId < 1 || curRoleId > RoleList.Count)
            {
                curRoleId = 1;
            }
        }

        /// <summary>
        /// 当前角色；界面数据集存在时一并写入 UIContext.RoleId（由其监听保存）
        /// </summary>
        public int CurRoleId
        {
            get { return curRoleId; }
            set
            {
                curRoleId = value;
                UIContext ui = MonoSingletonBase<ContextMgr>.Instance.UI;
                if (ui != null)
                {
                    ui.RoleId = value;
                }
            }
        }

        public RoleInfo GetCurRoleInfo()
        {
            // Valid only while CurRoleId stays within 1..RoleList.Count.
            return RoleList[CurRoleId - 1];
        }

        /// <summary>
        /// 已拥有的角色数
        /// </summary>
        public int GetRoleCount()
        {
            return RoleList.Count(info => info.Level > 0);
        }

        /// <summary>
        /// 主界面显示该角色：购买信息和模型
        /// </summary>
        public void InitRoleInfo(int roleId)
        {
            MainUIContext main = MonoSingletonBase<ContextMgr>.Instance.Main;
            if (main != null)
            {
                main.UpdateRole(RoleList[roleId - 1]);
            }
            MonoSingletonBase<To2DManager>.Instance.SetRoleModel(roleId);
        }

        /// <summary>
        /// 购买角色：等级 1 并保存
        /// </summary>
        public void SaveRoleBuy(RoleInfo info)
        {
            SaveRoleLevel(info, 1);
            MainUIContext main = MonoSingletonBase<ContextMgr>.Instance.Main;
            if (main != null)
            {
                main.UpdateRole(info);
            }
        }

        /// <summary>
        /// 角色升一级并保存
        /// </summary>
        public void UpRoleLevel(RoleInfo info)
        {
            SaveRoleLevel(info, info.Level + 1);
        }

        /// <summary>
        /// 离开游戏时不把未拥有的角色留作当前角色
        /// </summary>
        public void SaveInfoWhenOut()
        {
            // Clearing the test flag first makes SelectUsableRole replace an unowned trial role
            // before it is saved.
            isTestRole = false;
            SelectUsableRole();
            Singleton<DBMgr>.Instance.SaveGameInfo("CurRoleId", CurRoleId.ToString());
        }

        /// <summary>
        /// 进入关卡前：当前角色未拥有（且不是试玩角色）时换成等级最高的已拥有角色
        /// </summary>
        public void SelectUsableRole()
        {
            // A test role is kept only once: the flag is cleared here, so the next call checks
            // ownership again.
            if (isTestRole)
            {
                isTestRole = false;
                return;
            }
            if (GetCurRoleInfo().Level > 0)
            {
                return;
            }
            // The strict comparison keeps the earliest role on ties; for example, levels 0, 3, 3
            // pick role 2. If nothing is owned, every level is 0 and role 1 is chosen.
            RoleInfo best = RoleList[0];
            foreach (RoleInfo info in RoleList)
            {
                if (info.Level > best.Level)
                {
                    best = info;
                }
            }
            CurRoleId = best.Id;
        }

        /// <summary>
        /// 试玩角色：下一关使用它，即使未拥有
        /// </summary>
        public void SetRoleForTest(int roleId)
        {
            CurRoleId = roleId;
            isTestRole = true;
        }

        private void SaveRoleLevel(RoleInfo info, int level)
        {
            info.Level = level;
            // Saved under the role id, so RoleLevel keys match the Role table keys the constructor
            // reads.
            Singleton<DBMgr>.Instance.SavePublicInfo("RoleLevel", info.Id, level.ToString());
        }
    }
}
