/*
 * Six dress kinds numbered 0 to 5, from Headgear to Accessory.
 */
using UnityEngine;

public enum DressType
{
	Headgear,
	Armor,
	RightHand,
	LeftHand,
	Shoe,
	Accessory
}
