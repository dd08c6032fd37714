/*
 * Stores six face UV rectangles for a block in a fixed order: 0 top, 1 bottom, 2 north, 3 west, 4
 * south, 5 east.
 */
using UnityEngine;

public class BlockUVCoordinates
{
	private readonly Rect[] m_BlockFaceUvCoordinates = new Rect[6];

	public Rect[] BlockFaceUvCoordinates => m_BlockFaceUvCoordinates;

	/// <summary>
	/// Uses one rectangle for all four sides, which suits blocks whose sides all look the same.
	/// </summary>
	public BlockUVCoordinates(Rect topUvCoordinates, Rect sideUvCoordinates, Rect bottomUvCoordinates)
	{
		BlockFaceUvCoordinates[0] = topUvCoordinates;
		BlockFaceUvCoordinates[1] = bottomUvCoordinates;
		BlockFaceUvCoordinates[2] = sideUvCoordinates;
		BlockFaceUvCoordinates[4] = sideUvCoordinates;
		BlockFaceUvCoordinates[3] = sideUvCoordinates;
		BlockFaceUvCoordinates[5] = sideUvCoordinates;
	}

	/// <summary>
	/// Arguments arrive as north, south, west, east, but they are stored at slots 2, 4, 3 and 5 to
	/// keep the face order shared with the other constructor.
	/// </summary>
	public BlockUVCoordinates(Rect topUvCoordinates, Rect bottomUvCoordinates, Rect northUvCoordinates, Rect southUvCoordinates, Rect westUvCoordinates, Rect eastUvCoordinates)
	{
		BlockFaceUvCoordinates[0] = topUvCoordinates;
		BlockFaceUvCoordinates[1] = bottomUvCoordinates;
		BlockFaceUvCoordinates[2] = northUvCoordinates;
		BlockFaceUvCoordinates[4] = southUvCoordinates;
		BlockFaceUvCoordinates[3] = westUvCoordinates;
		BlockFaceUvCoordinates[5] = eastUvCoordinates;
	}
}
