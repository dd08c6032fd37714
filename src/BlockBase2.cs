using UnityEngine;

// A block that keeps a container of items of the backpack's size, locked to no one, while it stands in a chunk;
// using it opens the container for the player.
public class BlockBase2 : Block
{
	public override void OnBlockAddedToChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockAddedToChunk(_world, _chunk, _blockPos, _blockValue);
		if (_world.GetTileEntity(_blockPos) == null)
		{
			SecureTileEntity2 tileEntity = new SecureTileEntity2(_chunk);
			tileEntity.localChunkPos = World.toBlock(_blockPos);
			tileEntity.SetContainerSize(new Vector2i(BlockConstants.InventorySlotsBackpack / BlockConstants.InventoryRowsBackpack, BlockConstants.InventoryRowsBackpack));
			tileEntity.bPlayerStorage = true;
			tileEntity.bTouched = true;
			_chunk.AddTileEntity(tileEntity);
		}
	}

	public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(_world, _chunk, _blockPos, _blockValue);
		_chunk.RemoveTileEntityAt<SecureTileEntity2>(_world, World.toBlock(_blockPos));
	}

	public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		SecureTileEntity2 tileEntity = _world.GetTileEntity(_blockPos) as SecureTileEntity2;
		if (tileEntity == null)
		{
			return false;
		}
		_world.GetGameManager().TELockServer(_blockPos.x, _blockPos.y, _blockPos.z, tileEntity.entityId, _player.entityId);
		return true;
	}
}
