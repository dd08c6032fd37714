/*
 * Grows a plant up to three cells tall over six Grow calls, raising meta by one each time until
 * CanGrow stops at 6. Stages 1 and 2 only set meta2 on the block in place. Stages 3 and 5 turn the
 * current cell into the sibling block and move the growing value up one cell, if that cell is type
 * 0. Stages 4 and 6 set meta2 on the sibling cells below.
 */
using UnityEngine;

public class SixStageGrowingBlock : ShapeBlock
{
	public SixStageGrowingBlock()
	{
	}

	public override bool CanGrow(BlockValue _blockValue)
	{
		return _blockValue.meta < 6;
	}

	public override void Grow(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		BlockValue sibling = this.SiblingBlockValue;
		_blockValue.meta += 1;
		switch (_blockValue.meta)
		{
		case 1:
			_blockValue.meta2 = 1;
			_world.SetBlockRPC(_clrIdx, _blockPos, _blockValue);
			return;
		case 2:
			_blockValue.meta2 = 2;
			_world.SetBlockRPC(_clrIdx, _blockPos, _blockValue);
			return;
		case 3:
			// If the cell above is not type 0, nothing is written, so the stored block keeps its
			// old meta and stage 3 runs again on the next Grow.
			if (_world.GetBlock(_clrIdx, _blockPos + Vector3i.up).type == 0)
			{
				sibling.meta2 = 0;
				_world.SetBlockRPC(_clrIdx, _blockPos, sibling);
				_blockValue.meta2 = 1;
				_world.SetBlockRPC(_clrIdx, _blockPos + Vector3i.up, _blockValue);
				return;
			}
			break;
		case 4:
		{
			BlockValue block = _world.GetBlock(_clrIdx, _blockPos - Vector3i.up);
			// This matches the layout stage 3 leaves: the sibling sits below, and the grown value
			// carries meta 3 into this call.
			if (block.type == sibling.type)
			{
				block.meta2 = 1;
				_world.SetBlockRPC(_clrIdx, _blockPos - Vector3i.up, block);
				_blockValue.meta2 = 2;
				_world.SetBlockRPC(_clrIdx, _blockPos, _blockValue);
				return;
			}
			break;
		}
		case 5:
			if (_world.GetBlock(_clrIdx, _blockPos + Vector3i.up).type == 0 && _world.GetBlock(_clrIdx, _blockPos - Vector3i.up).type == sibling.type)
			{
				sibling.meta2 = 0;
				_world.SetBlockRPC(_clrIdx, _blockPos, sibling);
				_blockValue.meta2 = 1;
				_world.SetBlockRPC(_clrIdx, _blockPos + Vector3i.up, _blockValue);
				return;
			}
			break;
		case 6:
		{
			BlockValue block2 = _world.GetBlock(_clrIdx, _blockPos - Vector3i.up);
			// Stage 6 requires siblings both one and two cells below, the column that stages 3 and
			// 5 build. The top cell then also becomes a sibling, with meta2 2.
			if (block2.type == sibling.type && _world.GetBlock(_clrIdx, _blockPos - 2f * Vector3i.up).type == sibling.type)
			{
				block2.meta2 = 1;
				_world.SetBlockRPC(_clrIdx, _blockPos - Vector3i.up, block2);
				sibling.meta2 = 2;
				_world.SetBlockRPC(_clrIdx, _blockPos, sibling);
			}
			break;
		}
		default:
			return;
		}
	}
}
