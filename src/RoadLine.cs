/*
 * Two-valued enum picking the left or right road side.
 */
using UnityEngine;

public enum RoadLine
{Left,Right}
