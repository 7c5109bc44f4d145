using UnityEngine;

namespace SolbeTro
{ 
	public enum KillType
	{
		/// <summary>
		/// None is 0, the reset value and also the default.
		/// </summary>
		None,   //重置状态
		Normal, //普通斩杀
		Prefect,//完美斩杀
	}
}
