/*
 * Two ranking modes, None at 0 and Spiral at 1.
 */
using UnityEngine;

namespace SolbeTro
{
	public enum RankMode
	{
		None,
		Spiral,
	}
}
