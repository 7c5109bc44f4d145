using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 成就状态
	/// </summary>
	public enum AchievementState
	{
		/// <summary>
		/// Implicit values: FinishNotGeted is 0 and the default; order differs from
		/// PartAwardsState.
		/// </summary>
		FinishNotGeted,//完成但没领取
		NotFinish,//没有完成
		FinishAndGeted//完成并且领取了
	}
}
