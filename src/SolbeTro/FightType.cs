using UnityEngine;
namespace SolbeTro
{
	/// <summary>
	/// 战斗状态
	/// </summary>
	public enum FightType
	{
		/// <summary>
		/// Explicit values start at 1, so the default 0 names no fight type.
		/// </summary>
		common=1,//普通套路战斗
		overLess=2,//淘汰赛战斗
		findGem=3,//找宝石战斗
	}
}
