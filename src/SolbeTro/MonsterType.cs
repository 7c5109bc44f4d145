using UnityEngine;

namespace SolbeTro
{
	public enum MonsterType
	{
		/// <summary>
		/// Cactus is 0 and the default; SLM is 1.
		/// </summary>
		Cactus,//仙人掌
		SLM,//雪人
	}
}
