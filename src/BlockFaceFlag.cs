/*
 * Turns each BlockFace index into one bit so faces combine as a mask; for example, West (3)
 * becomes 1 << 3 = 8.
 */
using System;

[Flags]
public enum BlockFaceFlag
{
	None		= 0,
	Top			= (1 << (int)BlockFace.Top),
	Bottom		= (1 << (int)BlockFace.Bottom),
	North		= (1 << (int)BlockFace.North),
	West		= (1 << (int)BlockFace.West),
	South		= (1 << (int)BlockFace.South),
	East		= (1 << (int)BlockFace.East),
	All			= Top | Bottom | North | West | South | East,
	Solid		= All,
	/// <summary>
	/// Axials leaves out Top and Bottom, keeping only the four side faces.
	/// </summary>
	Axials		= North | West | South | East
}
