/*
 * Drives timed block updates for a world on each game tick. Tick first runs due entries from a
 * scheduled queue and then samples blocks in chunks; both steps run only when the world is not
 * remote. Last, it pokes random blocks around the player. ScheduleTick feeds the queue, which is
 * held both as a sorted list for ordering and as a hash set for duplicate checks, and the two must
 * stay the same size. A queued entry fires OnBlockPlaced only if the block at its position still
 * has the scheduled id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BlockTicker
{
	public bool ImmediateMode;

	private int rndScale;

	private World world;

	private bool bEvenTick;

	/// <summary>
	/// UpdateTickQueue treats key 0 as the next entry and stops at the first one not yet due, so
	/// this comparer's ordering decides what runs.
	/// </summary>
	private SortedList sortedQueue = new SortedList(new TickEntryComparer());

	/// <summary>
	/// Mirrors sortedQueue for fast duplicate lookups, and UpdateTickQueue throws if the two counts
	/// ever differ.
	/// </summary>
	private HashSet<BlockTickEntry> hashQueue = new HashSet<BlockTickEntry>();

	public BlockTicker(World _world)
	{
		this.world = _world;
		// Seeds the pseudo-random sequence that tickChunk advances and keeps across calls.
		this.rndScale = new System.Random().Next();
	}

	public void Tick(HashSet<long> _activeChunks, EntityPlayer _thePlayer)
	{
		if (!GameManager.bTickingActive)
		{
			return;
		}
		if (!this.world.IsRemote())
		{
			this.UpdateTickQueue(false);
		}
		if (!this.world.IsRemote())
		{
			this.tickChunks(_activeChunks, this.bEvenTick);
			this.bEvenTick = !this.bEvenTick;
		}
		if (_thePlayer != null)
		{
			Vector3i _a = World.worldToBlockPos(_thePlayer.position);
			this.tickPlayerBlocks(_a.x, _a.y, _a.z);
		}
	}

	public void ScheduleTick(int _clrIdx, Vector3i _pos, int _blockId, int _ticks)
	{
		int _sceduleExtent = 8;
		// A request whose cube of positions 8 either side is not fully loaded is dropped rather
		// than deferred.
		if (!this.world.IsChunkAreaLoaded(_pos.x - _sceduleExtent, _pos.y - _sceduleExtent, _pos.z - _sceduleExtent, _pos.x + _sceduleExtent, _pos.y + _sceduleExtent, _pos.z + _sceduleExtent))
		{
			return;
		}
		// This skips the queue and ignores _ticks, firing at once only if the block still matches.
		if (this.ImmediateMode)
		{
			BlockValue block = this.world.GetBlock(_pos);
			if (block.type == _blockId && block.type > 0)
			{
				Block.BlocksById[block.type].OnBlockPlaced(this.world, _clrIdx, _pos, block);
			}
			return;
		}
		BlockTickEntry item = new BlockTickEntry(_pos, _blockId);
		if (_blockId > 0)
		{
			// The due time is the current game time plus the delay, e.g. 500 + 20 = 520.
			item.SetScheduledTime((ulong)((long)_ticks + (long)this.world.gameTime));
		}
		// An entry equal to one already queued is not added twice, which keeps both collections
		// the same size.
		if (!this.hashQueue.Contains(item))
		{
			this.hashQueue.Add(item);
			this.sortedQueue.Add(item, null);
		}
	}

	private bool UpdateTickQueue(bool force)
	{
		int num = this.sortedQueue.Count;
		if (num != this.hashQueue.Count)
		{
			throw new System.Exception("Err");
		}
		// At most 1000 entries are processed per call, so 2500 due entries take three calls.
		if (num > 1000)
		{
			num = 1000;
		}
		for (int i = 0; i < num; i++)
		{
			BlockTickEntry blockTick = (BlockTickEntry)this.sortedQueue.GetKey(0);
			if (!force && blockTick.scheduledTime > this.world.gameTime)
			{
				break;
			}
			// Entries are removed before the loaded-area check, so entries in unloaded areas are
			// discarded.
			this.sortedQueue.Remove(blockTick);
			this.hashQueue.Remove(blockTick);
			int tickExtent = 8;
			if (!this.world.IsChunkAreaLoaded(blockTick.pos.x - tickExtent, blockTick.pos.y - tickExtent, blockTick.pos.z - tickExtent, blockTick.pos.x + tickExtent, blockTick.pos.y + tickExtent, blockTick.pos.z + tickExtent))
			{
				continue;
			}
			BlockValue block = this.world.GetBlock(blockTick.pos);
			if (block.type == blockTick.blockId && block.type > 0)
			{
				// Cluster index 0 is passed because entries do not keep the _clrIdx they were
				// scheduled with.
				Block.BlocksById[block.type].OnBlockPlaced(this.world, 0, blockTick.pos, block);
			}
		}
		return this.sortedQueue.Count != 0;
	}

	private void tickPlayerBlocks(int par2, int par3, int par4)
	{
		int num = BlockConstants.TargetFpsLow;
		// Each cluster gets 1000 samples per call. Each offset is the difference of two Next(num)
		// draws, so it lies between -(num-1) and num-1 and clusters toward the player.
		for (int i = 0; i < 1000; i++)
		{
			for (int j = 0; j < this.world.ChunkClusters.Count; j++)
			{
				if (this.world.ChunkClusters[j] != null)
				{
					ChunkCluster chunkCluster = this.world.ChunkClusters[j];
					UnityEngine.Vector3 position = new UnityEngine.Vector3((float)par2, (float)par3, (float)par4) - chunkCluster.Position;
					position /= chunkCluster.GetScale();
					Vector3i _a = World.worldToBlockPos(position);
					int num2 = _a.x + this.world.GetRand().Next(num) - this.world.GetRand().Next(num);
					int num3 = _a.y + this.world.GetRand().Next(num) - this.world.GetRand().Next(num);
					int num4 = _a.z + this.world.GetRand().Next(num) - this.world.GetRand().Next(num);
					// Only y values from 1 to 255 are sampled.
					if (num3 > 0 && num3 < 256)
					{
						BlockValue block = chunkCluster.GetBlock(num2, num3, num4);
						if (block.type > 0)
						{
							Block.BlocksById[block.type].OnBlockBeforePlace(this.world, chunkCluster.ClusterIdx, new Vector3i(num2, num3, num4), block);
						}
					}
				}
			}
		}
	}

	private void tickChunks(HashSet<long> _activeChunkSet, bool _bTickEvenChunks)
	{
		foreach (long num in _activeChunkSet)
		{
			// Each active chunk has about a one-in-four chance of being ticked per call.
			if (UnityEngine.Random.value < 0.25f)
			{
				Chunk chunkSync = this.world.ChunkCache.GetChunkSync(num);
				this.tickChunk(chunkSync);
			}
		}
		// The loop starts at 1, so it skips cluster 0, while every chunk of the other clusters is
		// ticked on every call.
		for (int i = 1; i < this.world.ChunkClusters.Count; i++)
		{
			if (this.world.ChunkClusters[i] != null)
			{
				List<Chunk> chunkArrayCopySync = this.world.ChunkClusters[i].GetChunkArrayCopySync();
				for (int j = 0; j < chunkArrayCopySync.Count; j++)
				{
					this.tickChunk(chunkArrayCopySync[j]);
				}
			}
		}
	}

	private void tickChunk(Chunk par1Chunk)
	{
		if (par1Chunk == null)
		{
			return;
		}
		// Chunks still waiting for lighting are skipped.
		if (par1Chunk.NeedsLightCalculation)
		{
			return;
		}
		Vector3i worldPos = par1Chunk.GetWorldPos();
		for (int i = 0; i < 256; i++)
		{
			// Only layers with a nonzero tick reference count get their three random picks.
			if (par1Chunk.GetTickRefCount(i) != 0)
			{
				for (int j = 0; j < 3; j++)
				{
					this.rndScale = this.rndScale * 3 + 1013904223;
					// x comes from bits 2–5 and z from bits 10–13, so with num = 0x1234, x = 4 and
					// z = 2.
					int num = this.rndScale >> 2;
					int num2 = num & 15;
					int num3 = num >> 8 & 15;
					BlockValue blockValue = par1Chunk.GetBlock(num2, i, num3);
					Block block = Block.BlocksById[blockValue.type];
					if (block != null && block.GetForceEnabled())
					{
						block.OnBlockPlaced(this.world, par1Chunk.ClrIdx, new Vector3i(num2 + worldPos.x, i, num3 + worldPos.z), blockValue);
					}
				}
			}
		}
	}
}
