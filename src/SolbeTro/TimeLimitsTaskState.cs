using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 时限任务状态
	/// </summary>
	public enum TimeLimitsTaskState
	{
		/// <summary>
		/// Explicit -1 to 3; the default value is NotFinish, not NotStarted.
		/// </summary>
		NotStarted=-1,//任务未开始
		NotFinish=0,//任务未完成
		FinishNotGeted=1,//完成但没领取
		FinishAndGeted=2,//完成并且领取了
		TimeOver=3//超时
	}
}
