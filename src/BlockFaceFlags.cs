using UnityEngine;

// Helpers for BlockFaceFlag. Sides by axis: West -x, East +x, South -z, North +z.
public class BlockFaceFlags
{
	// The horizontal sides of the block at _blockPos that face a position outside its column.
	public static BlockFaceFlag FrontSidesFromPosition(Vector3i _blockPos, Vector3 _entityPos)
	{
		BlockFaceFlag blockFaceFlag = BlockFaceFlag.None;
		if (_entityPos.x < _blockPos.x)
		{
			blockFaceFlag |= BlockFaceFlag.West;
		}
		else if (_entityPos.x > _blockPos.x + 1)
		{
			blockFaceFlag |= BlockFaceFlag.East;
		}
		if (_entityPos.z < _blockPos.z)
		{
			blockFaceFlag |= BlockFaceFlag.South;
		}
		else if (_entityPos.z > _blockPos.z + 1)
		{
			blockFaceFlag |= BlockFaceFlag.North;
		}
		return blockFaceFlag;
	}

	public static BlockFaceFlag FromBlockFace(BlockFace _face)
	{
		return (_face == BlockFace.None) ? BlockFaceFlag.None : (BlockFaceFlag)(1 << (int)_face);
	}

	public static BlockFace OppositeFace(BlockFace _face)
	{
		switch (_face)
		{
		case BlockFace.Top:
			return BlockFace.Bottom;
		case BlockFace.Bottom:
			return BlockFace.Top;
		case BlockFace.North:
			return BlockFace.South;
		case BlockFace.South:
			return BlockFace.North;
		case BlockFace.West:
			return BlockFace.East;
		case BlockFace.East:
			return BlockFace.West;
		default:
			return BlockFace.None;
		}
	}

	public static BlockFaceFlag OppositeFaceFlag(BlockFace _face)
	{
		return BlockFaceFlags.FromBlockFace(BlockFaceFlags.OppositeFace(_face));
	}

	// The first face of the flags, top to east; None for none.
	public static BlockFace ToBlockFace(BlockFaceFlag _flags)
	{
		for (int i = 0; i < 6; i++)
		{
			if (((int)_flags & (1 << i)) != 0)
			{
				return (BlockFace)i;
			}
		}
		return BlockFace.None;
	}

	// The yaw that faces the side: north (+z) 0, east (+x) 90, south 180, west 270.
	public static float YawForDirection(BlockFace _face)
	{
		switch (_face)
		{
		case BlockFace.East:
			return 90f;
		case BlockFace.South:
			return 180f;
		case BlockFace.West:
			return 270f;
		default:
			return 0f;
		}
	}
}
