using UnityEngine;
namespace SolbeTro
{
	/// <summary>
	/// 转盘表情类型 
	/// </summary>
	public enum FormType
	{
		/// <summary>
		/// Small is 0 and the default; Big is 1.
		/// </summary>
		Small,//表情状态1
		Big//表情状态2
	}
}
