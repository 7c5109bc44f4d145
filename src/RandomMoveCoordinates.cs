/*
 * Axis sets for random movement; None is 0, then XY, XZ, YZ, XYZ.
 */
using UnityEngine;

public enum RandomMoveCoordinates
{
	None,
	XY,
	XZ,
	YZ,
	XYZ
}
