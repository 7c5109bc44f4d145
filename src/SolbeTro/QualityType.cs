/*
 * Quality tiers from Type_Null at 0 up to Type_Golden at 4.
 */
using UnityEngine;

namespace SolbeTro
{
	public enum QualityType
	{
		Type_Null,
		Type_Green,
		Type_Blue,
		Type_Purple,
		Type_Golden,
	}
}
