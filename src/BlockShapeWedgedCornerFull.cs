using UnityEngine;

// A full block with one corner cut away, the base of the corner pieces; rotations 0-3 turn it about the vertical,
// 4-7 tip it onto a side, 8-11 onto the other side and 12-15 turn it upside down.
public abstract class BlockShapeWedgedCornerFull : BlockShapeRotatedAbstract
{
	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		int rotation = _blockValue.rotation;
		Quaternion quaternion = Quaternion.AngleAxis(90 * (rotation & 3), Vector3.up);
		switch (rotation >> 2)
		{
		case 1:
			return quaternion * Quaternion.AngleAxis(90f, Vector3.right);
		case 2:
			return quaternion * Quaternion.AngleAxis(270f, Vector3.forward);
		case 3:
			return quaternion * Quaternion.AngleAxis(180f, Vector3.forward);
		default:
			return quaternion;
		}
	}

	public override byte Rotate(bool _bLeft, int _rotation)
	{
		_rotation += (_bLeft ? -1 : 1);
		if (_rotation > 15)
		{
			_rotation = 0;
		}
		if (_rotation < 0)
		{
			_rotation = 15;
		}
		return (byte)_rotation;
	}

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return true;
	}
}
