/*
 * Grows a block in two steps until CanGrow stops at meta 2. The first Grow writes it back with
 * meta 1 and meta2 1. The second replaces it with the sibling block value and meta2 0.
 */
using UnityEngine;

public class BlockBase : ShapeBlock
{
	public BlockBase()
	{
	}

	public override bool CanGrow(BlockValue _blockValue)
	{
		return _blockValue.meta < 2;
	}

	public override void Grow(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Meta is raised before the switch, so a block at meta 0 runs case 1 and one at meta 1
		// runs case 2. Any other value writes nothing.
		_blockValue.meta += 1;
		switch (_blockValue.meta)
		{
		case 1:
			_blockValue.meta2 = 1;
			_world.SetBlockRPC(_clrIdx, _blockPos, _blockValue);
			return;
		case 2:
			_blockValue = this.SiblingBlockValue;
			_blockValue.meta2 = 0;
			_world.SetBlockRPC(_clrIdx, _blockPos, _blockValue);
			return;
		default:
			return;
		}
	}
}
