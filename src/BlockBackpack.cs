/*
 * Registers a backpack map object, keyed by the block position's hash, when the block enters a
 * chunk, and removes it by that same hash when the block leaves.
 */
using System;
using UnityEngine;

public class BlockBackpack : BlockBase2 {
	public BlockBackpack() {
	}

	public override void OnBlockAddedToChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue) {
		base.OnBlockAddedToChunk(_world, _chunk, _blockPos, _blockValue);
		_world.GetGameManager().World.objectsOnMap.Add(new MapObjectBackpack(_blockPos.ToVector3(), _blockPos.GetHashCode()));
	}

	public override void OnBlockRemovedFromChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue) {
		base.OnBlockRemovedFromChunk(world, _chunk, _blockPos, _blockValue);
		world.GetGameManager().World.objectsOnMap.Remove(EnumMapObjectType.Backpack, _blockPos.GetHashCode());
		EntityPlayerLocal player = world.GetLocalPlayer();
		if (player != null) {
			// The local player's record is reset to Vector3i.zero only when it names this
			// position, so a backpack dropped elsewhere stays tracked.
			if (player.GetDroppedBackpackPosition().Equals(_blockPos)) {
				player.SetDroppedBackpackPosition(Vector3i.zero);
			}
		}
	}

	public override bool IsMovementBlockedBySides(BlockValue _blockDef, BlockFaceFlag _sides) {
		return true;
	}
}
