using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 每日任务状态
	/// </summary>
	public enum EveryDayTaskState
	{
		NotSelected=-1,//任务未被选中
		/// <summary>
		/// Counts on from -1: FinishNotGeted 0, NotFinish 1, FinishAndGeted 2.
		/// </summary>
		FinishNotGeted,//完成但没领取
		NotFinish,//没有完成
		FinishAndGeted//完成并且领取了
	}
}
