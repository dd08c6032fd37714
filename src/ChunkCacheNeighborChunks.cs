/*
 * Keeps a chunk and its eight horizontal neighbours at the same Y, addressed by offsets -1..1.
 * They are filled either by fetching each neighbour or from a prepared array.
 */
using UnityEngine;

public class ChunkCacheNeighborChunks
{
	private readonly IChunk[,] chunks = new Chunk[3, 3];

	private readonly IChunkAccess _chunkAccess;

	/// <summary>
	/// The second index is the z offset; it is shifted by one to reach array slots 0..2.
	/// </summary>
	public IChunk this[int x, int y]
	{
		get
		{
			return chunks[x + 1, y + 1];
		}
		set
		{
			chunks[x + 1, y + 1] = value;
		}
	}

	public ChunkCacheNeighborChunks(IChunkAccess _chunkAccess)
	{
		this._chunkAccess = _chunkAccess;
	}

	/// <summary>
	/// Fetches neighbours one at a time and returns false at the first one that is missing; slots
	/// after it keep whatever they held before. It returns true only when all eight were found.
	/// </summary>
	public bool Init(IChunk _chunk)
	{
		this[0, 0] = _chunk;
		this[-1, 0] = _chunkAccess.GetChunkSync(_chunk.X - 1, _chunk.Y, _chunk.Z);
		if (this[-1, 0] == null)
		{
			return false;
		}
		this[1, 0] = _chunkAccess.GetChunkSync(_chunk.X + 1, _chunk.Y, _chunk.Z);
		if (this[1, 0] == null)
		{
			return false;
		}
		this[0, -1] = _chunkAccess.GetChunkSync(_chunk.X, _chunk.Y, _chunk.Z - 1);
		if (this[0, -1] == null)
		{
			return false;
		}
		this[0, 1] = _chunkAccess.GetChunkSync(_chunk.X, _chunk.Y, _chunk.Z + 1);
		if (this[0, 1] == null)
		{
			return false;
		}
		this[-1, -1] = _chunkAccess.GetChunkSync(_chunk.X - 1, _chunk.Y, _chunk.Z - 1);
		if (this[-1, -1] == null)
		{
			return false;
		}
		this[1, -1] = _chunkAccess.GetChunkSync(_chunk.X + 1, _chunk.Y, _chunk.Z - 1);
		if (this[1, -1] == null)
		{
			return false;
		}
		this[-1, 1] = _chunkAccess.GetChunkSync(_chunk.X - 1, _chunk.Y, _chunk.Z + 1);
		if (this[-1, 1] == null)
		{
			return false;
		}
		this[1, 1] = _chunkAccess.GetChunkSync(_chunk.X + 1, _chunk.Y, _chunk.Z + 1);
		if (this[1, 1] == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Expects the array in this order: 0 +x, 1 -x, 2 +z, 3 -z, 4 +x+z, 5 -x-z, 6 -x+z, 7 +x-z.
	/// </summary>
	public void Init(IChunk _chunk, IChunk[] _chunkArr)
	{
		this[0, 0] = _chunk;
		this[-1, 0] = _chunkArr[1];
		this[1, 0] = _chunkArr[0];
		this[0, -1] = _chunkArr[3];
		this[0, 1] = _chunkArr[2];
		this[-1, -1] = _chunkArr[5];
		this[1, -1] = _chunkArr[7];
		this[-1, 1] = _chunkArr[6];
		this[1, 1] = _chunkArr[4];
	}

	public void Clear()
	{
		for (int i = 0; i < chunks.GetLength(0); i++)
		{
			for (int j = 0; j < chunks.GetLength(1); j++)
			{
				chunks[i, j] = null;
			}
		}
	}
}
