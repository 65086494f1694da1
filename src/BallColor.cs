/*
 * Gives each ball color an explicit int code, zero through seven.
 */
using UnityEngine;

public enum BallColor {
	Blue = 0,
	Green = 1,
	Orange = 2,
	Red = 3,
	Violet = 4,
	White = 5,
	Color7 = 6,
	BoomColor = 7,
}
