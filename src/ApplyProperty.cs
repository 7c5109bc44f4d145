/*
 * Six stat kinds, Attack through MP, numbered 0 to 5 by order.
 */
using UnityEngine;

public enum ApplyProperty
{
	Attack,
	Def,
	Speed,
	AttackSpeed,
	HP,
	MP
}
