/*
 * Seven fade modes numbered 0 to 6; the last four end in AfterCollision.
 */
using UnityEngine;

public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision,
}
