/*
 * Computes a task's current progress from the game model that matches its task type, and decides
 * whether the task has become completable: progress at or above the configured Target while the
 * saved state is still NotFinish. CheckTaskCondition wraps that test, invokes finishCallBack when
 * it passes, and returns the progress left in the shared curProgress field, which TimeLimitsUIMgr
 * uses for its progress bar. TimeLimitsTaskMono.Show assigns the callback, so it acts on whichever
 * task was shown last.
 */
using CustomET;
using System;
using System.Collections.Generic;

namespace SolbeTro
{
    public class TimeLimitsTaskMgr : MonoSingletonBase<TimeLimitsTaskMgr>
    {
        /// <summary>
        /// Filled in Start. FinishTaskState reads ConfigData directly instead, so it does not
        /// depend on Start having run.
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> TimeLimitsInfo;

        /// <summary>
        /// Written by every FinishTaskState call and read back by CheckTaskCondition immediately
        /// afterwards, so it holds the progress of the last task checked.
        /// </summary>
        private int curProgress;

        public Action finishCallBack;

        void Start()
        {
            TimeLimitsInfo = Singleton<ConfigData>.Instance.TimeLimitsInfo;
        }

        public override void Init()
        {

        }

        /// <summary>
        /// 检查任务状态
        /// </summary>
        public bool FinishTaskState(int itemId,TimeLimitsTaskType type)
        {
            // The task type is the key into both the saved state table and TimeLimitsInfo. A type
            // missing from either table makes the dictionary indexer throw KeyNotFoundException.
            bool isFinish = false;

            // Reset so that a type outside the switch reports zero progress.
            curProgress = 0;
            Dictionary<int, string> cacheDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("TimeLimitsTaskCurState");
            Dictionary<int, Dictionary<string, string>> timeLimitsInfo = Singleton<ConfigData>.Instance.TimeLimitsInfo;

            switch (type)
            {
                case TimeLimitsTaskType.GUANGQIA:
                    if (MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel != null)
                    {
                        // While a level is selected, progress is its Id minus one; with level 5
                        // selected, progress is 4. Otherwise SelectLevelModel's passed-level count
                        // is used.
                        curProgress = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Id - 1;
                    }
                    else
                    {
                        curProgress = Singleton<SelectLevelModel>.Instance.GetPassedLevel();
                    }
                    break;
                case TimeLimitsTaskType.WUJIN:
                    curProgress = Singleton<AchievementModel>.Instance.GetWuJinTaskTimes();
                    break;
                case TimeLimitsTaskType.JUESE:
                    curProgress = Singleton<RoleModel>.Instance.GetRoleCount();
                    break;
                case TimeLimitsTaskType.HUOBAN:
                    curProgress = Singleton<PartnerModel>.Instance.GetPartnerCount();
                    break;
                case TimeLimitsTaskType.DENGJI:
                    curProgress = MonoSingletonBase<ContextMgr>.Instance.UI.Level;
                    break;
                case TimeLimitsTaskType.JINENG:
                    curProgress = Singleton<AccountSkillModel>.Instance.AccountSkillLevel();
                    break;
                case TimeLimitsTaskType.SHIZHUANG:
                    curProgress = Singleton<DressModel>.Instance.GetDressCount();
                    break;
                default:
                    break;
            }

            // With Target 10 and progress 12, the task qualifies only if its saved state is still
            // NotFinish. A task already past NotFinish in the saved table never qualifies again.
            int target = timeLimitsInfo[(int)type]["Target"].ToInt();
            if (curProgress >= target && cacheDic[(int)type].ToInt() == (int)TimeLimitsTaskState.NotFinish)
            {
                isFinish = true;
            }
            return isFinish;
        }

        /// <summary>
        /// 检查是否完成任务
        /// </summary>
        public int CheckTaskCondition(int itemId, int taskId)
        {
            // Casting taskId to the enum means task ids and task types share the same numbers.
            if (FinishTaskState(itemId, (TimeLimitsTaskType)taskId))
            {
                if (finishCallBack != null)
                {
                    finishCallBack();
                }
            }
            // Returned even when the task does not qualify: progress 3 against Target 10 still
            // returns 3.
            return curProgress;
        }
    }
}
