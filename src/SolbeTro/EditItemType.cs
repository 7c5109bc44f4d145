using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 编辑物品类型
	/// </summary>
	public enum EditItemType
	{
		/// <summary>
		/// Implicit values from 0; PickupProps is the default.
		/// </summary>
		PickupProps,//可拾取道具
		CollectionProps,//可收集道具
		Obstacles,//障碍物
		Other,//其它
		Gem,//稀有度
		SpecialSpace,//特殊空间
		Ornament,//装饰物
		Utility//功能性物品
	}
}
