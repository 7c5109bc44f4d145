/*
 * Same two roles as ApplicableRole with matching values, plus Common at 2.
 */
using UnityEngine;

public enum ApplicationType
{
	Swordman,
	Magician,
	Common
}
