/*
 * Ten road kinds numbered 0 to 9, with None as default.
 */
using UnityEngine;

namespace SolbeTro
{
	public enum RoadType
	{
		None,
		StraightRoad,
		DoubleRoad,
		SlideRoad,
		InterruptedRoad,
		ClimbRoad,
		LoopRoad,
		StropRoad,
		SpiralRoad,
		FlickRoad,
	}
}
