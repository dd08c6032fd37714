using System.Collections.Generic;

// Chunks by key, safe to use from more than one thread; a key holds x in its low and z in its high 32 bits, as ChunkCluster's.
public class WorldChunkCache
{
	public const long InvalidChunk = long.MaxValue;

	private Dictionary<long, Chunk> chunks = new Dictionary<long, Chunk>();

	public static long MakeChunkKey(int _x, int _z)
	{
		return ChunkCluster.MakeChunkKey(_x, _z);
	}

	public static int extractX(long _key)
	{
		return (int)_key;
	}

	public static int extractZ(long _key)
	{
		return (int)(_key >> 32);
	}

	public virtual bool ContainsChunkSync(long _key)
	{
		lock (this.chunks)
		{
			return this.chunks.ContainsKey(_key);
		}
	}

	public virtual Chunk GetChunkSync(long _key)
	{
		Chunk chunk;
		lock (this.chunks)
		{
			this.chunks.TryGetValue(_key, out chunk);
		}
		return chunk;
	}

	public Chunk GetChunkSync(int _x, int _z)
	{
		return this.GetChunkSync(WorldChunkCache.MakeChunkKey(_x, _z));
	}

	public virtual void AddChunkSync(Chunk _chunk)
	{
		lock (this.chunks)
		{
			this.chunks[_chunk.Key] = _chunk;
		}
	}

	public virtual void RemoveChunkSync(long _key)
	{
		lock (this.chunks)
		{
			this.chunks.Remove(_key);
		}
	}

	public List<Chunk> GetChunkArrayCopySync()
	{
		lock (this.chunks)
		{
			return new List<Chunk>(this.chunks.Values);
		}
	}

	public virtual void Clear()
	{
		lock (this.chunks)
		{
			this.chunks.Clear();
		}
	}
}
