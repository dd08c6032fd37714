/*
 * Holds chunks in a dictionary keyed by MakeChunkKey and answers block and chunk lookups for world
 * block positions. World.ToChunkXZ picks the chunk for a position, and Chunk then masks the
 * position to local coordinates. A missing chunk gives null, or air for blocks. Position, Rotation
 * and BlockSize convert between world space and the cluster's own space.
 */
using System.Collections.Generic;
using UnityEngine;

// A set of chunks placed in the world at Position/Rotation; cluster 0 is the terrain.
public class ChunkCluster : IChunkAccess
{
	public delegate void OnBlockDamagedDelegate(Vector3i _blockPos, BlockValue _blockValue, int _damage, int _attackerEntityId);

	/// <summary>
	/// InvokeOnBlockDamagedDelegates calls these in list order.
	/// </summary>
	public List<ChunkCluster.OnBlockDamagedDelegate> OnBlockDamagedDelegates = new List<ChunkCluster.OnBlockDamagedDelegate>();

	/// <summary>
	/// Also the object GetSyncRoot returns.
	/// </summary>
	public Dictionary<long, Chunk> chunks = new Dictionary<long, Chunk>();

	public int ClusterIdx;

	public int BlockSize = 1;

	public bool IsFixedSize;

	public Vector2i ChunkMinPos;

	public Vector2i ChunkMaxPos;

	public Vector3 Position = Vector3.zero;

	public Quaternion Rotation = Quaternion.identity;

	public Transform ParentTransform;

	public ChunkCluster(int _clusterIdx, Transform _parentTransform)
	{
		this.ClusterIdx = _clusterIdx;
		this.ParentTransform = _parentTransform;
	}

	public static long MakeChunkKey(int _x, int _z)
	{
		// Z fills the high 32 bits and x's bits the low ones. The uint cast stops a negative x
		// from sign-extending over z: x = -1, z = 2 gives 0x00000002FFFFFFFF.
		return ((long)_z << 32) | (uint)_x;
	}

	public void AddChunkSync(Chunk _chunk)
	{
		_chunk.ClrIdx = this.ClusterIdx;
		// A chunk already under the same key is replaced.
		this.chunks[_chunk.Key] = _chunk;
	}

	public Chunk GetChunkSync(int _x, int _z)
	{
		Chunk chunk;
		this.chunks.TryGetValue(ChunkCluster.MakeChunkKey(_x, _z), out chunk);
		return chunk;
	}

	public List<Chunk> GetChunkArrayCopySync()
	{
		// A new list, so changes to it don't touch the dictionary.
		return new List<Chunk>(this.chunks.Values);
	}

	public List<Chunk> GetChunkArray()
	{
		return new List<Chunk>(this.chunks.Values);
	}

	// What is locked while the cluster's chunks are worked on as a whole.
	public object GetSyncRoot()
	{
		return this.chunks;
	}

	public Chunk GetChunkSync(long _key)
	{
		Chunk chunk;
		this.chunks.TryGetValue(_key, out chunk);
		return chunk;
	}

	// How big its blocks are in the world.
	public float GetScale()
	{
		return this.BlockSize;
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		return this.GetBlock(new Vector3i(_x, _y, _z));
	}

	public IChunk GetChunkSync(int _x, int _y, int _z)
	{
		// The y coordinate is ignored, because a chunk spans the full height.
		return this.GetChunkSync(_x, _z);
	}

	public IChunk GetChunkFromWorldPos(int _x, int _y, int _z)
	{
		return this.GetChunkSync(World.ToChunkXZ(_x), World.ToChunkXZ(_z));
	}

	public IChunk GetChunkFromWorldPos(Vector3i _blockPos)
	{
		return this.GetChunkSync(World.ToChunkXZ(_blockPos.x), World.ToChunkXZ(_blockPos.z));
	}

	public BlockValue GetBlock(Vector3i _blockPos)
	{
		Chunk chunk = this.GetChunkSync(World.ToChunkXZ(_blockPos.x), World.ToChunkXZ(_blockPos.z));
		return (chunk != null) ? chunk.GetBlock(_blockPos.x, _blockPos.y, _blockPos.z) : BlockValue.Air;
	}

	public void InvokeOnBlockDamagedDelegates(Vector3i _blockPos, BlockValue _blockValue, int _damage, int _attackerEntityId)
	{
		for (int i = 0; i < this.OnBlockDamagedDelegates.Count; i++)
		{
			this.OnBlockDamagedDelegates[i](_blockPos, _blockValue, _damage, _attackerEntityId);
		}
	}

	public Vector3 ToLocalPosition(Vector3 _worldPos)
	{
		// For a unit rotation, the conjugate is the inverse. Local = inverse·(world − Position) /
		// BlockSize, and ToWorldPosition undoes it: with BlockSize 2, Position (10, 0, 0) and no
		// rotation, (14, 0, 0) maps to (2, 0, 0) and back.
		Quaternion inverse = new Quaternion(-this.Rotation.x, -this.Rotation.y, -this.Rotation.z, this.Rotation.w);
		return inverse * (_worldPos - this.Position) / this.BlockSize;
	}

	public Vector3 ToWorldPosition(Vector3 _localPos)
	{
		return this.Rotation * (_localPos * this.BlockSize) + this.Position;
	}
}
