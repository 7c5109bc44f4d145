/*
 * Two roles, Swordman at 0 and Magician at 1, by declaration order.
 */
using UnityEngine;

public enum ApplicableRole
{
	Swordman,
	Magician
}
