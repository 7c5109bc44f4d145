/*
 * Plain data for one ordinary mission: two strings, both starting empty rather than null.
 */
namespace SolbeTro
{
    /// <summary>
    /// 本关的普通任务，任务提示面板显示“名称 + 要求”
    /// </summary>
    public class MissionInfo
    {
        public string commonMissionName = string.Empty;
        public string commonMissionNeed = string.Empty;
    }
}
