/// <summary>
/// Gives fast reads of the blocks in the 3×3 column around one block by caching which chunk holds
/// each neighbour and that neighbour's local index. One Init picks chunks from a
/// ChunkCacheNeighborChunks, and the other fetches them by world position. Offsets -1..1 in x and z
/// map to slots 0..2 of both grids. Slot [1+dx, 1+dz] holds the chunk containing the block at
/// (x+dx, z+dz), and Get reads that chunk at the matching index. Clear drops the chunk references
/// so the cache can be filled again.
/// </summary>
public class ChunkCacheNeighborBlocks : INeighborBlockCache
{
	private ChunkCacheNeighborChunks neighborChunks;

	private readonly IChunk[,] m_chunks = new Chunk[3, 3];

	private readonly int[,] m_cxMaps = new int[3, 3];

	public ChunkCacheNeighborBlocks(ChunkCacheNeighborChunks _nChunks)
	{
		neighborChunks = _nChunks;
	}

	/// <summary>
	/// A neighbour comes from another chunk only when the block sits on an edge, local coordinate 0
	/// or 15. For example, _bX=15 and _bZ=7 take +x, +x-z and +x+z from neighborChunks[1,0], and
	/// the rest from the centre chunk.
	/// </summary>
	public void Init(int _bX, int _bZ)
	{
		makeChunkmaps(_bX, _bZ);
		m_chunks[1, 1] = neighborChunks[0, 0];
		m_chunks[2, 1] = ((_bX >= 15) ? neighborChunks[1, 0] : neighborChunks[0, 0]);
		m_chunks[1, 2] = ((_bZ >= 15) ? neighborChunks[0, 1] : neighborChunks[0, 0]);
		m_chunks[0, 1] = ((_bX <= 0) ? neighborChunks[-1, 0] : neighborChunks[0, 0]);
		m_chunks[1, 0] = ((_bZ <= 0) ? neighborChunks[0, -1] : neighborChunks[0, 0]);
		// A corner needs both offsets checked: it crosses into the x neighbour, the z neighbour or
		// the diagonal chunk depending on which edges the block touches.
		m_chunks[0, 0] = ((_bX > 0) ? ((_bZ > 0) ? neighborChunks[0, 0] : neighborChunks[0, -1]) : ((_bZ > 0) ? neighborChunks[-1, 0] : neighborChunks[-1, -1]));
		m_chunks[0, 2] = ((_bX > 0) ? ((_bZ < 15) ? neighborChunks[0, 0] : neighborChunks[0, 1]) : ((_bZ < 15) ? neighborChunks[-1, 0] : neighborChunks[-1, 1]));
		m_chunks[2, 0] = ((_bX < 15) ? ((_bZ > 0) ? neighborChunks[0, 0] : neighborChunks[0, -1]) : ((_bZ > 0) ? neighborChunks[1, 0] : neighborChunks[1, -1]));
		m_chunks[2, 2] = ((_bX < 15) ? ((_bZ < 15) ? neighborChunks[0, 0] : neighborChunks[0, 1]) : ((_bZ < 15) ? neighborChunks[1, 0] : neighborChunks[1, 1]));
	}

	public void Init(IChunkAccess _world, int _worldX, int _worldZ)
	{
		// Turns world coordinates into local block coordinates so the same edge tests can be
		// applied.
		int num = World.toBlockXZ(_worldX);
		int num2 = World.toBlockXZ(_worldZ);
		makeChunkmaps(num, num2);
		// Only the centre, +x, +z and +x+z slots are filled here, and the +x+z slot reuses an
		// already resolved chunk unless both edges are crossed.
		m_chunks[1, 1] = _world.GetChunkFromWorldPos(_worldX, 0, _worldZ);
		m_chunks[2, 1] = ((num >= 15) ? _world.GetChunkFromWorldPos(_worldX + 1, 0, _worldZ) : m_chunks[1, 1]);
		m_chunks[1, 2] = ((num2 >= 15) ? _world.GetChunkFromWorldPos(_worldX, 0, _worldZ + 1) : m_chunks[1, 1]);
		m_chunks[2, 2] = ((num < 15) ? ((num2 < 15) ? m_chunks[1, 1] : m_chunks[1, 2]) : ((num2 < 15) ? m_chunks[2, 1] : _world.GetChunkFromWorldPos(_worldX + 1, 0, _worldZ + 1)));
	}

	public void Clear()
	{
		for (int i = 0; i < m_chunks.GetLength(0); i++)
		{
			for (int j = 0; j < m_chunks.GetLength(1); j++)
			{
				m_chunks[i, j] = null;
			}
		}
	}

	/// <summary>
	/// Stores the local index for each of the nine offsets, computed from x±1 and z±1, and this
	/// index is paired with the chunk in the same slot.
	/// </summary>
	private void makeChunkmaps(int x, int z)
	{
		m_cxMaps[1, 1] = ChunkCoordinates.ToLocalIndex(x, z);
		m_cxMaps[2, 1] = ChunkCoordinates.ToLocalIndex(x + 1, z);
		m_cxMaps[1, 2] = ChunkCoordinates.ToLocalIndex(x, z + 1);
		m_cxMaps[0, 1] = ChunkCoordinates.ToLocalIndex(x - 1, z);
		m_cxMaps[1, 0] = ChunkCoordinates.ToLocalIndex(x, z - 1);
		m_cxMaps[2, 2] = ChunkCoordinates.ToLocalIndex(x + 1, z + 1);
		m_cxMaps[0, 0] = ChunkCoordinates.ToLocalIndex(x - 1, z - 1);
		m_cxMaps[0, 2] = ChunkCoordinates.ToLocalIndex(x - 1, z + 1);
		m_cxMaps[2, 0] = ChunkCoordinates.ToLocalIndex(x + 1, z - 1);
	}

	public IChunk GetChunk(int x, int z)
	{
		return m_chunks[x + 1, z + 1];
	}

	/// <summary>
	/// relx and relz must be -1, 0 or 1, and absy is passed unchanged as the block height.
	/// </summary>
	public BlockValue Get(int relx, int absy, int relz)
	{
		return m_chunks[relx + 1, relz + 1].GetBlock(m_cxMaps[relx + 1, relz + 1], absy);
	}
}
