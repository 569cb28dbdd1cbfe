/*
 * Defines three ball states, each pinned to an explicit integer from zero.
 */
using UnityEngine;

public enum BALLSTATE
{
    BALLENABLED = 0,
    BALLACTIVATED = 1,
    BALLLOCKED = 2
}
