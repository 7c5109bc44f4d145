/*
 * Timed task categories with explicit values 1 to 7; none is 0.
 */
using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 时限任务类别索引
	/// </summary>
	public enum TimeLimitsTaskType
	{
		GUANGQIA=1,
		WUJIN=2,
		JUESE=3,
		HUOBAN=4,
		DENGJI=5,
		JINENG=6,
		SHIZHUANG=7
	}
}
