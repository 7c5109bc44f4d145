/*
 * Detects a change of local calendar day by comparing yyyyMMdd strings with the saved RefreshDay.
 * On a change it saves the new day, then dispatches DayRefresh with that day as the argument.
 */
using System;

namespace SolbeTro
{
    /// <summary>
    /// 跨天刷新：换页时检查日期，新的一天记下日期（RefreshDay）并发出 "DayRefresh" 事件
    /// </summary>
    public class RefreshController : MonoSingletonBase<RefreshController>
    {
        public void CheckRefresh()
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (Singleton<DBMgr>.Instance.GetGameInfo("RefreshDay") != today)
            {
                // Saved before dispatching, so a handler that calls CheckRefresh again finds today
                // already stored and does nothing.
                Singleton<DBMgr>.Instance.SaveGameInfo("RefreshDay", today);
                Singleton<EventDispatcher>.Instance.Dispatch("DayRefresh", today);
            }
        }
    }
}
