using UnityEngine;

namespace SolbeTro
{
	/// <summary>
	/// UI声音类型
	/// </summary>
	public enum UISoundType
	{ 
		/// <summary>
		/// 没声音 is 0 and the default; the sounds are numbered 101 to 103.
		/// </summary>
		没声音=0,//没声音
		常规=101,//常规按钮声音
		关闭=102,//关闭按钮声音
		挑战=103,//挑战按钮声音
	}
}
