/*
 * Four path animation kinds, Roll to FlyProp, numbered 0 to 3.
 */
using UnityEngine;

namespace SolbeTro
{
	public enum GoPathAnimationType
	{
		Roll,
		Slide,
		HangProp,
		FlyProp
	}
}
