/*
 * Data-binding context for the current chapter's reward list and its claim state.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// 当前章节：章节奖励与领取状态
    /// </summary>
    public class CurPartContext : Context
    {
        /// <summary>
        /// 章节 Id，从 1 开始
        /// </summary>
        public int Id;

        /// <summary>
        /// The collection is readonly and exposed without a setter, so callers fill or clear this
        /// same instance.
        /// </summary>
        private readonly Collection<AwardsContext> awardItems = new Collection<AwardsContext>();
        /// <summary>
        /// Holds a PartAwardsState value as an int; the stored default of 0 corresponds to
        /// NotFinish.
        /// </summary>
        private readonly Property<int> awardsStateProperty = new Property<int>();

        public Collection<AwardsContext> AwardItems
        {
            get { return awardItems; }
        }

        /// <summary>
        /// PartAwardsState 的值
        /// </summary>
        public int awardsState
        {
            get { return awardsStateProperty.Value; }
            set { awardsStateProperty.Value = value; }
        }
    }
}
