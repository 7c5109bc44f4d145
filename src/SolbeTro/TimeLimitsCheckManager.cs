/*
 * Tracks a day-by-day event. The first call that needs the start time saves the current time in
 * TimeLimitsStartTime, and the event lasts one day per TimeLimitsTask row. GetActiveDay turns the
 * elapsed time into the current day, brings each task's saved state into line with it, and then
 * refreshes the task model. GetTicks gives the countdown. GetAward is whatever the shown task
 * panel set, and the claim button runs it.
 */
using System;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 限时活动的时间：从第一次查看起每天一个任务（TimeLimitsTask 表一行一天，Id 即第几天），
    /// 开始时间保存在 TimeLimitsStartTime（ticks，0 未开始）
    /// </summary>
    public class TimeLimitsCheckManager : MonoSingletonBase<TimeLimitsCheckManager>
    {
        /// <summary>
        /// 领取按钮的动作（由当前显示的任务面板设置）
        /// </summary>
        public Action GetAward;

        /// <summary>
        /// 领取按钮
        /// </summary>
        public void ClickGetAward()
        {
            if (GetAward != null)
            {
                GetAward();
            }
        }

        /// <summary>
        /// 当前是活动第几天（从 1 开始），活动结束为 0；同时把已过去的天标为超时、未到的天标为未开始，任务标签随之更新
        /// </summary>
        public int GetActiveDay()
        {
            int days = Singleton<DBMgr>.Instance.GetConfigDic("TimeLimitsTask").Count;
            // The cast truncates: 1.9 days elapsed gives day 2, and 2.0 days gives day 3.
            int day = (int)(DateTime.Now - GetStartTime()).TotalDays + 1;
            // With 7 rows, day 8 and later become 0, meaning the event is over.
            if (day > days)
            {
                day = 0;
            }
            Dictionary<int, string> states = Singleton<DBMgr>.Instance.GetPublicInfoDict("TimeLimitsTaskCurState");
            foreach (KeyValuePair<int, string> kv in states)
            {
                TimeLimitsTaskState state = (TimeLimitsTaskState)kv.Value.ToInt();
                TimeLimitsTaskState newState = state;
                // Earlier days, and every day once the event is over, turn TimeOver if they were
                // NotStarted or NotFinish; other states are kept.
                if ((day == 0 || kv.Key < day) && (state == TimeLimitsTaskState.NotStarted || state == TimeLimitsTaskState.NotFinish))
                {
                    newState = TimeLimitsTaskState.TimeOver;
                }
                else if (day != 0 && kv.Key > day && state == TimeLimitsTaskState.NotFinish)
                {
                    newState = TimeLimitsTaskState.NotStarted;
                }
                else if (kv.Key == day && state == TimeLimitsTaskState.NotStarted)
                {
                    newState = TimeLimitsTaskState.NotFinish;
                }
                // Only changed entries are saved.
                if (newState != state)
                {
                    SetState(kv.Key, newState);
                }
            }
            // Runs after the loop, so the model is refreshed only after the states are saved.
            Singleton<TimeLimitsTaskModel>.Instance.GetContext();
            return day;
        }

        /// <summary>
        /// 活动剩余时间 "d天hh:mm:ss"，结束后为空串
        /// </summary>
        public string GetTicks()
        {
            int days = Singleton<DBMgr>.Instance.GetConfigDic("TimeLimitsTask").Count;
            // The end is the start plus one day per row; for example, 7 rows started at noon end
            // at noon seven days later.
            TimeSpan left = GetStartTime().AddDays(days) - DateTime.Now;
            if (left <= TimeSpan.Zero)
            {
                return string.Empty;
            }
            // Days is whole days and the rest is padded to two digits: 1 day, 3 h, 5 m, 9 s gives
            // "1天03:05:09".
            return string.Format("{0}天{1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds);
        }

        /// <summary>
        /// 保存任务状态（TimeLimitsTaskCurState，按任务 Id）
        /// </summary>
        public void SetState(int taskId, TimeLimitsTaskState state)
        {
            Singleton<DBMgr>.Instance.SavePublicInfo("TimeLimitsTaskCurState", taskId, ((int)state).ToString());
        }

        private DateTime GetStartTime()
        {
            long ticks = Singleton<DBMgr>.Instance.GetGameInfo("TimeLimitsStartTime").ToLong();
            // A value of 0 means not started, so whichever of GetActiveDay or GetTicks runs first
            // saves the current time as the start.
            if (ticks == 0)
            {
                ticks = DateTime.Now.Ticks;
                Singleton<DBMgr>.Instance.SaveGameInfo("TimeLimitsStartTime", ticks.ToString());
            }
            return new DateTime(ticks);
        }
    }
}
