/*
 * Three object kinds, Drug, Equip and Mat, numbered 0 to 2.
 */
using UnityEngine;

public enum ObjectType
{
	Drug,
	Equip,
	Mat,
}
