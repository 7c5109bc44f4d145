using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// 转盘状态
	/// </summary>
	public enum ActivityEggState 
	{
		/// <summary>
		/// CantGet is 0, so the default value is CantGet, not NotSelected.
		/// </summary>
		NotSelected=-1,//转盘未被选中
		CantGet=0,  //转盘转了指定的次数但是次数不够还不能领取
		NotGeted=1,
	}
}
