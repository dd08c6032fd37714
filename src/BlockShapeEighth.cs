using UnityEngine;

// A cube half a block on each side in the origin corner; rotations 0-3 turn it on the floor, 4-7 tip it onto a side,
// 8-11 onto the ceiling, and 12-13 leave it unturned for shapes that move it instead.
public class BlockShapeEighth : BlockShapeHalf
{
	// How wide a plate of it is, set by the plate.
	public float widthOfPlate;

	protected override void createVertices()
	{
		this.vertices = new Vector3[]
		{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, 0.5f, 0f),
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(0.5f, 0f, 0f),
			new Vector3(0f, 0f, 0.5f),
			new Vector3(0f, 0.5f, 0.5f),
			new Vector3(0.5f, 0.5f, 0.5f),
			new Vector3(0.5f, 0f, 0.5f)
		};
	}

	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		int rotation = _blockValue.rotation;
		if (rotation > 11)
		{
			return Quaternion.identity;
		}
		Quaternion quaternion = Quaternion.AngleAxis(90 * (rotation & 3), Vector3.up);
		if (rotation < 4)
		{
			return quaternion;
		}
		return quaternion * ((rotation < 8) ? Quaternion.AngleAxis(90f, Vector3.right) : Quaternion.AngleAxis(180f, Vector3.forward));
	}

	public override byte Rotate(bool _bLeft, int _rotation)
	{
		_rotation += (_bLeft ? -1 : 1);
		if (_rotation > 13)
		{
			_rotation = 0;
		}
		if (_rotation < 0)
		{
			_rotation = 13;
		}
		return (byte)_rotation;
	}
}
