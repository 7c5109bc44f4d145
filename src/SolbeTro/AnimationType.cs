using UnityEngine;

namespace SolbeTro
{
	public enum AnimationType
	{
		None,
		/// <summary>
		/// None is 0, so an unset value means no animation.
		/// </summary>
		Move, 		/** 移动类型. */
		Scale, 		/**缩放类型. */
		Rotate,		/** 旋转类型. */		
	}
}
