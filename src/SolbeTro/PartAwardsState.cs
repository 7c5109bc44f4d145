using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 章节奖励状态
	/// </summary>
	public enum PartAwardsState
	{
		/// <summary>
		/// NotFinish is 0 here, unlike AchievementState, so don't cast between them.
		/// </summary>
		NotFinish,//没有完成
		FinishNotGet,//完成但没领取
		FinishAndGeted//完成并且领取了
	}
}
