using UnityEngine;

// A full unit cube: solid, one block high, and covering all six sides. Air (type 0) keeps the shape of the
// placeholder it is made from, so a cube of type 0 is not solid and draws and covers nothing.
public class BlockShapeCube : BlockShape
{
	// The eight corners: 0..3 run round the z = 0 side from the origin (up, across, down), 4..7 the same at z = 1.
	public static readonly Vector3[] Cube = new Vector3[]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 1f, 0f),
		new Vector3(1f, 1f, 0f),
		new Vector3(1f, 0f, 0f),
		new Vector3(0f, 0f, 1f),
		new Vector3(0f, 1f, 1f),
		new Vector3(1f, 1f, 1f),
		new Vector3(1f, 0f, 1f)
	};

	public override bool IsSolid
	{
		get { return this.block.BlockId != 0; }
	}

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return true;
	}

	public override float GetStepHeight(BlockValue _blockValue, BlockFace _face)
	{
		return 1f;
	}

	public override Bounds[] GetBounds(BlockValue _blockValue)
	{
		Bounds bounds = default(Bounds);
		bounds.SetMinMax(Vector3.zero, Vector3.one);
		return new Bounds[] { bounds };
	}

	public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return (_blockValue.type != 0) ? 63 : 0;
	}

	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		return _blockValue.type != 0;
	}
}
