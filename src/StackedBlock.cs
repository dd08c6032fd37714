/*
 * Places a block that fills its own cell plus UpwardsCount cells above it with copies of itself.
 * Meta bit 1 tells copies from the base: the base has the bit clear and writes its copies with the
 * bit set. Removing either part clears the whole stack.
 */
using UnityEngine;

public class StackedBlock : CrossingBlock
{
	public StackedBlock()
	{
	}

	public override void ParseProperties()
	{
		base.ParseProperties();
		// A missing UpwardsCount defaults to 1; a non-numeric value makes int.Parse throw.
		if (this.Properties.Values.ContainsKey("UpwardsCount"))
		{
			this.upwardsCount = int.Parse(this.Properties.Values["UpwardsCount"]);
		}
		else
		{
			this.upwardsCount = 1;
		}
		this.IsTerrainDecoration = true;
		this.CanDecorateOnSlopes = false;
	}

	public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Example: a base at y 10 with UpwardsCount 2 writes copies at y 11 and 12, using
		// chunk-local x and z.
		if ((_blockValue.meta & 1) == 0)
		{
			this.Shape.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
			_blockValue.meta |= 1;
			for (int i = _blockPos.y + 1; i < _blockPos.y + this.upwardsCount + 1; i++)
			{
				_chunk.SetBlockRaw(World.toBlock(_blockPos.x), i, World.toBlock(_blockPos.z), _blockValue);
			}
		}
	}

	public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		if (_chunk == null)
		{
			_chunk = (Chunk)_world.GetChunkFromWorldPos(_blockPos);
		}
		// If no chunk is passed and none is found at the position, removal does nothing.
		if (_chunk == null)
		{
			return;
		}
		if ((_blockValue.meta & 1) == 0)
		{
			this.Shape.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
			for (int i = _blockPos.y + 1; i < _blockPos.y + this.upwardsCount + 1; i++)
			{
				_chunk.SetBlockRaw(World.toBlock(_blockPos.x), i, World.toBlock(_blockPos.z), BlockValue.Air);
			}
		}
		else
		{
			if (_world.IsRemote())
			{
				return;
			}
			// A removed copy searches down at most UpwardsCount cells, through blocks of its own
			// type. It sets the first base it finds to air. A block of a different type ends the
			// search.
			for (int j = _blockPos.y - 1; j >= _blockPos.y - this.upwardsCount; j--)
			{
				if (_blockPos.y < 1)
				{
					break;
				}
				BlockValue block = _world.GetBlock(_blockPos.x, j, _blockPos.z);
				if (block.type != _blockValue.type)
				{
					break;
				}
				if ((block.meta & 1) == 0)
				{
					_world.SetBlockRPC(new Vector3i(_blockPos.x, j, _blockPos.z), BlockValue.Air);
					break;
				}
			}
		}
	}

	private int upwardsCount;
}
