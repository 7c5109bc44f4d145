using System;

namespace SolbeTro
{
    /// <summary>
    /// 本局任务计数
    /// </summary>
    public class MissionCheck
    {
        /// <summary> boss空间中完美击杀数改变时发出，参数为新的数量 </summary>
        public event Action<int> PerfectDefeatInBossSpaceEvent;

        /// <summary> 打破雪人数 </summary>
        public int BreakSnowmanCounts;
        /// <summary> 击杀boss数 </summary>
        public int KillBossCounts;
        /// <summary> 击杀仙人掌数 </summary>
        public int KillCactusCounts;
        /// <summary> 完美击杀数（boss空间外） </summary>
        public int PerfectDefeatCounts;
        /// <summary> 踩死雪人怪数 </summary>
        public int TreadSLMCounts;

        private int perfectDefeatCountsInBossSpace;

        /// <summary> boss空间中的完美击杀数，每次赋值都发出 PerfectDefeatInBossSpaceEvent </summary>
        public int PerfectDefeatCountsInBossSpace
        {
            get { return perfectDefeatCountsInBossSpace; }
            set
            {
                perfectDefeatCountsInBossSpace = value;
                if (PerfectDefeatInBossSpaceEvent != null)
                {
                    PerfectDefeatInBossSpaceEvent(value);
                }
            }
        }

        /// <summary> 所有计数归零，监听保留 </summary>
        public void Reset()
        {
            BreakSnowmanCounts = 0;
            KillBossCounts = 0;
            KillCactusCounts = 0;
            PerfectDefeatCounts = 0;
            TreadSLMCounts = 0;
            perfectDefeatCountsInBossSpace = 0;
        }
    }
}
