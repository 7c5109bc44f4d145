/*
 * Builds the task and award contexts for the time-limited task panel from the TimeLimitsTask
 * config table, TimeLimitsInfo and the saved TimeLimitsTaskCurState table, and pushes them into
 * the shared TimeLimitsTaskContext. GetContext must run before SetContext, because SetContext only
 * indexes the already-filled Items and Awards by tab and hands both entries to
 * TimeLimitsTaskMono.Show. Each reward string of the form id|count|icon is parsed twice: once into
 * an item-level award context and once into an AwardsContext for the award list.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Presentation;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SolbeTro
{
    public class TimeLimitsTaskModel : Singleton<TimeLimitsTaskModel>
    {
        public void Init()
        {
            GetContext();
        }

        public void GetContext()
        {
            // Config rows keyed by row id; each row carries the Id, TaskId and reward_1 to
            // reward_3 columns read below.
            Dictionary<int, Dictionary<string, string>> taskTable = Singleton<DBMgr>.Instance.GetConfigDic("TimeLimitsTask");
            Dictionary<int, string> stateDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("TimeLimitsTaskCurState");
            List<TimeLimitsTaskItemContext> ItemList = new List<TimeLimitsTaskItemContext>();
            List<TimeLimitsAwardContext> AwardList = new List<TimeLimitsAwardContext>();
            List<int> indexList = new List<int>();

            // Tasks come from the keys of the saved state table, not from the config table. Only
            // ids that have a saved state get a context, in the order this dictionary enumerates
            // them.
            foreach (var taskId in stateDic.Keys)
            {
                indexList.Add(taskId);
            }

            foreach (var index in indexList)
            {
                // Each saved id must exist in both TimeLimitsTask and TimeLimitsInfo, or the
                // indexer throws.
                var taskRow = taskTable[index];
                var infoRow = Singleton<ConfigData>.Instance.TimeLimitsInfo[index];

                TimeLimitsTaskItemContext itemContext = new TimeLimitsTaskItemContext();
                itemContext.id = ExtensionTool.ToInt(taskRow["Id"]);
                itemContext.taskId = ExtensionTool.ToInt(taskRow["TaskId"]);
                itemContext.award1 = GetAwardContext(taskRow["reward_1"]);
                itemContext.award2 = GetAwardContext(taskRow["reward_2"]);
                itemContext.award3 = GetAwardContext(taskRow["reward_3"]);
                // The state is looked up by the row's Id column, while the row itself was found by
                // the saved key, so the two values have to match.
                itemContext.timeLimitsTaskState = (TimeLimitsTaskState)ExtensionTool.ToInt(stateDic[itemContext.id]);
                itemContext.taskDesc = infoRow["Dec"];
                itemContext.taskTaget = ExtensionTool.ToInt(infoRow["Target"]);
                ItemList.Add(itemContext);

                // Built in the same pass as itemContext, so AwardList[i] and ItemList[i] describe
                // the same task.
                TimeLimitsAwardContext awardContext = new TimeLimitsAwardContext();
                awardContext.award1 = GetAwards(taskRow["reward_1"]);
                awardContext.award2 = GetAwards(taskRow["reward_2"]);
                awardContext.award3 = GetAwards(taskRow["reward_3"]);
                AwardList.Add(awardContext);
            }

            //处理Item
            if (MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Items.Count == 0)
            {
                // Reached only on the first fill. The new contexts themselves become the bound
                // entries.
                MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Items.Clear();
                foreach (var item in ItemList)
                {
                    MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Items.Add(item);
                }
            }
            else
            {
                // In-place update by index keeps the instances that views already hold. It
                // requires Items to have at least ItemList.Count entries.
                for (int i = 0; i < ItemList.Count; i++)
                {
                    TimeLimitsTaskItemContext.Replace(MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Items[i], ItemList[i]);
                }
            }

            //处理奖励
            if (MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Awards.Count == 0)
            {
                MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Awards.Clear();
                foreach (var award in AwardList)
                {
                    MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Awards.Add(award);
                }
            }
            else
            {
                // Same in-place rule for awards, through ReplaceAward.
                for (int i = 0; i < AwardList.Count; i++)
                {
                    TimeLimitsAwardContext.ReplaceAward(MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Awards[i], AwardList[i]);
                }
            }
        }

        /// <param name="content">ID，数量，图标[1|1|1]</param>
        public static TimeLimitsAwardItemContext GetAwardContext(string content, char split = '|')
        {
            // content is split on split. For example, "1001|5|2001" gives id "1001", count 5 and
            // icon2Id 2001. Fewer than three parts makes parts[1] or parts[2] throw
            // IndexOutOfRangeException.
            var itemConfig = Singleton<ConfigData>.Instance.ItemConfig;
            string[] parts = content.Split(split);
            TimeLimitsAwardItemContext awardItemContext = new TimeLimitsAwardItemContext();
            awardItemContext.id = parts[0];
            awardItemContext.count = ExtensionTool.ToInt(parts[1]);
            awardItemContext.icon2Id = ExtensionTool.ToInt(parts[2]);
            // An id of "0" marks an empty slot, which gets no icon. A context is still returned,
            // so callers never get null here.
            if (awardItemContext.id == "0")
            {
                awardItemContext.icon = null;
            }
            else
            {
                //如果icon2Id不等于id就是碎片
                if (awardItemContext.icon2Id != ExtensionTool.ToInt(awardItemContext.id))
                {
                    // In the example, 2001 differs from 1001, so the icon comes from item 2001's
                    // Icon entry rather than from item 1001's.
                    awardItemContext.icon = ImageLoad.Instance.NewSprite(itemConfig[awardItemContext.icon2Id]["Icon"]);
                }
                else
                {
                    awardItemContext.icon = ImageLoad.Instance.NewSprite(itemConfig[ExtensionTool.ToInt(awardItemContext.id)]["Icon"]);
                }
            }

            return awardItemContext;
        }

        public void SetContext(int tabIndex)
        {
            // Items and Awards must already have an entry at tabIndex, so GetContext has to have
            // run first.
            GetItemContext(tabIndex);
        }

        /// <summary>
        /// 生成Items内容
        /// </summary>
        private void GetItemContext(int tabIndex)
        {
            // Skipped while ContextMgr holds no TimeLimitsTask. An out-of-range tabIndex throws
            // from the collection indexer.
            if (MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask != null)
            {
                TimeLimitsTaskItemContext itemContext = MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Items[tabIndex];
                TimeLimitsAwardContext awardContext = MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Awards[tabIndex];
                MonoSingletonBase<UIControllerMono>.Instance.TimeLimitsUIMono.Show(tabIndex, itemContext, awardContext);
            }
        }

        private string GetContext(params string[] context)
        {
            // Parameter overload of GetContext that joins its arguments with commas: ("a","b","c")
            // gives "a,b,c". An empty array makes context[0] throw.
            StringBuilder sb = new StringBuilder();
            sb.Append(context[0]);
            for (int i = 1; i < context.Length; i++)
            {
                sb.Append(",");
                sb.Append(context[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 只生成一个奖品
        /// </summary>
        public AwardsContext GetAwards(string content, char split = '|')
        {
            // Returns null for item id 0, and TimeLimitsTaskMono.Show checks for that before
            // setting backgrounds. Otherwise the description is the item Name, "X" and the count,
            // so a Name of Gold with count 5 reads "GoldX5". The icon always comes from the third
            // part.
            var itemConfig = Singleton<ConfigData>.Instance.ItemConfig;
            var itemTable = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            string[] parts = content.Split(split);
            AwardsContext award = new AwardsContext();
            if ((award.itemId = parts[0].ToInt()) == 0)
            {
                return null;
            }
            award.itemCount = parts[1].ToInt();
            award.itemDesc = itemTable[award.itemId]["Name"] + "X" + award.itemCount;
            award.itemIconId = parts[2].ToInt();
            award.itemIcon = ImageLoad.Instance.NewSprite(itemConfig[award.itemIconId]["Icon"]);
            return award;
        }
    }
}
