/*
 * Three release targets, Self, Enemy and Position, numbered 0 to 2.
 */
using UnityEngine;

public enum ReleaseType
{
	Self,
	Enemy,
	Position,
}
