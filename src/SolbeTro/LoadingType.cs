/*
 * Two loading kinds, run scene at 0 and UI scene at 1.
 */
using UnityEngine;

namespace SolbeTro
{
	public enum LoadingType
	{
		type_runScene,
		type_UIScene
	}
}
