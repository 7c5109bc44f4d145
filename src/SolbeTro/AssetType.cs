/*
 * Three asset kinds, Model, Image and Audio, numbered 0 to 2.
 */
using UnityEngine;

namespace SolbeTro
{
	public enum AssetType
	{
		Model,
		Image,
		Audio
	}
}
