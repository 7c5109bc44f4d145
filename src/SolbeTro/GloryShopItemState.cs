using UnityEngine;
namespace SolbeTro
{
	/// <summary>
	/// 荣耀商店物品状态
	/// </summary>
	public enum GloryShopItemState
	{
		/// <summary>
		/// Counts on from -1, so NotBought is 0 and the default.
		/// </summary>
		NotSelected=-1,//商品未被选中
		NotBought,//未购买
		Bought//已购买
	}
}
