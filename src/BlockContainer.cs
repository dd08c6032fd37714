/*
 * Ties a particle effect to the block's presence in a chunk. Adding the block goes through
 * checkParticles, which spawns the effect through the game manager unless one is already
 * registered at that position; removing it clears the effect registered there. addParticles places
 * the effect at the block's transform position plus getParticleOffset, lit by the world light at
 * the block, and does nothing when no ParticleName was parsed.
 */
using UnityEngine;

// A block that shows a particle effect (property ParticleName) while it sits in a loaded chunk; subclasses
// choose when through checkParticles and where through getParticleOffset.
public class BlockContainer : Block
{
	protected string particleName;

	public BlockContainer()
	{
	}

	public override void ParseProperties()
	{
		base.ParseProperties();
		if (this.Properties.Values.ContainsKey("ParticleName"))
		{
			this.particleName = this.Properties.Values["ParticleName"];
		}
	}

	public override void OnBlockAddedToChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockAddedToChunk(_world, _chunk, _blockPos, _blockValue);
		// The cluster index passed on is 0, whatever chunk holds the block.
		this.checkParticles(_world, 0, _blockPos, _blockValue);
	}

	public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(_world, _chunk, _blockPos, _blockValue);
		// Removal goes by position alone, without looking at particleName.
		this.removeParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
	}

	protected virtual void checkParticles(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// This check stops a block added again at the same place from spawning a second effect
		// there.
		if (!_world.GetGameManager().HasBlockParticleEffect(_blockPos))
		{
			this.addParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
		}
	}

	// Where the effect sits, from the block's corner.
	protected virtual Vector3 getParticleOffset(BlockValue _blockValue)
	{
		return new Vector3(0.5f, 0.5f, 0.5f);
	}

	protected void addParticles(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (this.particleName == null)
		{
			return;
		}
		Vector3i vector3i = new Vector3i(_x, _y, _z);
		_world.GetGameManager().SpawnBlockParticleEffect(vector3i, new ParticleEffect(this.particleName, World.blockToTransformPos(vector3i) + this.getParticleOffset(_blockValue), _world.GetLightBrightness(vector3i), Color.white, null, null, false));
	}

	protected void removeParticles(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		_world.GetGameManager().RemoveBlockParticleEffect(new Vector3i(_x, _y, _z));
	}
}
