/*
 * Reads level progress and config tables through DBMgr and turns them into the level and chapter
 * data that the level-select screen binds to. A level's progress is its crown count in
 * AllLevelData, and levels are grouped 20 to a chapter by id. SetCurLevel saves the chosen id and
 * fills both properties of ContextMgr's SelectLevel context. UpdateLevelList replays that from the
 * saved id.
 */
using System.Collections.Generic;
using System.Linq;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 关卡数据：AllLevelData 保存每关的皇冠数（0 未通过，1-3 通过），SelectLevel 表为关卡配置
    /// </summary>
    public class SelectLevelModel : Singleton<SelectLevelModel>
    {
        /// <summary>
        /// 每章的关卡数
        /// </summary>
        public const int LevelsPerPart = 20;

        public enum MidificationType
        {
            /// <summary>
            /// 普通关卡结束返回选关界面
            /// </summary>
            ComeFromNormal,
        }

        /// <summary>
        /// Passed means at least one crown.
        /// </summary>
        public bool IsPassLevel(int id)
        {
            return GetLevelType(id) > 0;
        }

        /// <summary>
        /// 关卡获得的皇冠数，未通过或不存在为 0
        /// </summary>
        public int GetLevelType(int id)
        {
            string type;
            if (Singleton<DBMgr>.Instance.GetPublicInfoDict("AllLevelData").TryGetValue(id, out type))
            {
                return type.ToInt();
            }
            return 0;
        }

        /// <summary>
        /// 已通过的关卡数
        /// </summary>
        public int GetPassedLevel()
        {
            // Counts saved entries with a positive value, not table rows, so a level never saved
            // is not counted.
            return Singleton<DBMgr>.Instance.GetPublicInfoDict("AllLevelData").Values.Count(type => type.ToInt() > 0);
        }

        /// <summary>
        /// 选中关卡：保存为 GameCurSelectLevel，并更新选关数据集的当前关卡与章节
        /// </summary>
        public void SetCurLevel(int id)
        {
            // This saved id is what UpdateLevelList reads back later.
            Singleton<DBMgr>.Instance.SaveGameInfo("GameCurSelectLevel", id.ToString());
            SelectLevelUIContext context = MonoSingletonBase<ContextMgr>.Instance.SelectLevel;
            context.CurLevel = GetLevelContext(id);
            // Example: id 45 is in chapter 3, because PartOf gives 44/20+1.
            context.CurPart = GetPartContext(PartOf(id));
        }

        /// <summary>
        /// 按保存的数据刷新选关数据集（返回选关界面时皇冠和章节奖励状态可能已变）
        /// </summary>
        public void UpdateLevelList(MidificationType type)
        {
            int id = Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectLevel").ToInt();
            // Any saved id below 1 becomes 1, so the first level is selected.
            if (id < 1)
            {
                id = 1;
            }
            SetCurLevel(id);
        }

        private CurLevelContext GetLevelContext(int id)
        {
            // Indexing throws if id has no SelectLevel row.
            Dictionary<string, string> row = Singleton<DBMgr>.Instance.GetConfigDic("SelectLevel")[id];
            CurLevelContext level = new CurLevelContext();
            level.Id = id;
            // The number within the chapter: id 45 gives 44 % 20 + 1 = 5.
            level.Level = (id - 1) % LevelsPerPart + 1;
            level.Monster1 = row["Monster1"];
            level.Monster2 = row["Monster2"];
            level.Monster3 = row["Monster3"];
            // Suggest names an open prop (0: none); its price shows while none is in stock.
            int suggest = row["Suggest"].ToInt();
            level.isUseSuggest = suggest != 0;
            // && short-circuits, so OpenPropCount is read only when a prop is suggested; a
            // suggested id missing from OpenPropCount throws.
            level.isDisplayBuyCost = level.isUseSuggest && Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount")[suggest].ToInt() <= 0;
            return level;
        }

        /// <summary>
        /// 章节奖励来自 LevelPart 表；章节内所有关卡通过后奖励可领取
        /// </summary>
        private CurPartContext GetPartContext(int partId)
        {
            Dictionary<string, string> row = Singleton<DBMgr>.Instance.GetConfigDic("LevelPart")[partId];
            CurPartContext part = new CurPartContext();
            part.Id = partId;
            Dictionary<int, Dictionary<string, string>> items = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            // Each award is split on '|': "1001|5|1002" gives item 1001, count 5, and the icon of
            // item 1002, and its text is that item's Name followed by "X5".
            foreach (string key in new string[] { "Award1", "Award2", "Award3" })
            {
                // "物品Id|数量|图标物品Id", Id 0 为空
                int[] award = row[key].ToArray<int>('|');
                // A zero id skips the slot, so its other fields are never read.
                if (award[0] == 0)
                {
                    continue;
                }
                AwardsContext item = new AwardsContext();
                item.itemId = award[0];
                item.itemCount = award[1];
                item.itemDesc = items[item.itemId]["Name"] + "X" + item.itemCount;
                item.itemIconId = award[2];
                // Both the item id and the icon id must be Item rows, or the lookup throws.
                item.itemIcon = ImageLoad.Instance.NewSprite(items[item.itemIconId]["Icon"]);
                part.AwardItems.Add(item);
            }
            int state = Singleton<DBMgr>.Instance.GetPublicInfoDict("PartAwardsState")[partId].ToInt();
            // FinishAndGeted is kept as saved; any other saved state is recomputed from progress,
            // so a chapter turns FinishNotGet once its last level is passed.
            if (state != (int)PartAwardsState.FinishAndGeted)
            {
                state = IsPartPassed(partId) ? (int)PartAwardsState.FinishNotGet : (int)PartAwardsState.NotFinish;
            }
            part.awardsState = state;
            return part;
        }

        private bool IsPartPassed(int partId)
        {
            // Scans every SelectLevel row and stops at the first unpassed level of the chapter; a
            // chapter with no rows counts as passed.
            foreach (int id in Singleton<DBMgr>.Instance.GetConfigDic("SelectLevel").Keys)
            {
                if (PartOf(id) == partId && !IsPassLevel(id))
                {
                    return false;
                }
            }
            return true;
        }

        private static int PartOf(int levelId)
        {
            // Integer division: ids 1-20 give chapter 1 and 21-40 give chapter 2; id 20 gives
            // 19/20+1 = 1.
            return (levelId - 1) / LevelsPerPart + 1;
        }
    }
}
