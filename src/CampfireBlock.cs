/*
 * Places a campfire block backed by a TileEntityCampfire, which is created when the block joins a
 * chunk and removed when it leaves. The tile entity sets the block's meta to 15 while fuel can
 * burn and to 0 otherwise. Here any non-zero meta gives full light and particles, and zero gives
 * neither. Activation command 0, the only one listed, leads to TryPickup, which asks the game
 * manager to lock the tile entity for the player.
 */
using UnityEngine;

public class CampfireBlock : BlockContainer
{
	public CampfireBlock()
	{
	}

	public override void OnPlayerStep(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
	}

	public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockAddedToChunk(world, _chunk, _blockPos, _blockValue);
		// The tile entity keeps the block's chunk-local position, converted from the world
		// position by World.toBlock.
		TileEntityCampfire tileEntity = new TileEntityCampfire(_chunk);
		tileEntity.localChunkPos = World.toBlock(_blockPos);
		_chunk.AddTileEntity(tileEntity);
	}

	public override void OnBlockRemovedFromChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(world, _chunk, _blockPos, _blockValue);
		_chunk.RemoveTileEntityAt<TileEntityCampfire>((World)world, World.toBlock(_blockPos));
		base.OnBlockRemovedFromChunk(world, _chunk, _blockPos, _blockValue);
	}

	public override void OnBlockDestroyed(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _entityId)
	{
		_world.GetGameManager().RemoveBlockParticleEffect(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z));
	}

	public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		// If no tile entity is found at the position, the method returns false and nothing is
		// locked.
		TileEntityCampfire tileEntity = (TileEntityCampfire)_world.GetTileEntity(_blockPos);
		if (tileEntity == null)
		{
			return false;
		}
		_player.AimingGun = false;
		Vector3i vector = tileEntity.ToWorldPos();
		// The lock is keyed by the tile entity's world position and id, together with the player's
		// entity id.
		_world.GetGameManager().TELockServer(vector.x, vector.y, vector.z, tileEntity.entityId, _player.entityId);
		return true;
	}

	public override byte GetBlockLight(BlockValue _blockValue)
	{
		// Meta is set by TileEntityCampfire: 15 while it can operate and 0 once it cannot, so any
		// non-zero value counts as lit.
		if (_blockValue.meta != 0)
		{
			return 15;
		}
		return 0;
	}

	protected override void checkParticles(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Particles change only on a mismatch: a lit block without an effect gets one, and an
		// unlit block with an effect loses it. Matching states are left alone.
		bool flag = _world.GetGameManager().HasBlockParticleEffect(_blockPos);
		if (_blockValue.meta != 0 && !flag)
		{
			this.addParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
			return;
		}
		if (_blockValue.meta == 0 && flag)
		{
			this.removeParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
		}
	}

	public override string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		// The {0} placeholder is returned unfilled, for the caller to format.
		return "Press <{0}> to use";
	}

	public override bool TryExecuteActivation(int _indexInBlockActivationCommands, GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		int num = _indexInBlockActivationCommands;
		// Only index 0, the single "open" command in activationCommands, does anything; every
		// other index returns false.
		if (num != 0)
		{
			return false;
		}
		return this.TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
	}

	public override BlockActivationCommand[] GetActivationCommands(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return this.activationCommands;
	}

	protected int lootList;

	private BlockActivationCommand[] activationCommands = new BlockActivationCommand[]
	{
		new BlockActivationCommand("open", "fire", true)
	};
}
