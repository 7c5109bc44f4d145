using UnityEngine;
namespace SolbeTro
{
	/// <summary>
	/// 引导状态
	/// </summary>
	public enum GuideType
	{
		/// <summary>
		/// Type_Null is 0, so an unset value means no check type.
		/// </summary>
		Type_Null,		//没有判断类型
	
		Type_JumpMove,	//左右移动
		Type_AttMove,	//直线移动
		
		Type_Jump,		//左右跳
		Type_Att,		//左右砍
	}
}
