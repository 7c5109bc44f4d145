/*
 * Four application modes, Passive through MultiTarget, implicitly numbered 0 to 3.
 */
using UnityEngine;

public enum ApplyType
{
	Passive,
	Buff,
	SingleTarget,
	MultiTarget,
}
