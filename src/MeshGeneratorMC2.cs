/*
 * Turns signed byte densities from a chunk and its eight neighbours into terrain triangles using
 * table-driven marching cubes. createMesh skips slabs of uniform density and fills chunkGrid with
 * the chunk that owns each column. It then derives a height limit per column and calls
 * PolygonizeCells on a 16-layer slab. Cells write vertices in 8.8 fixed point into buildVertices
 * and share them through two alternating z-layer caches. A filtering pass then appends the kept
 * vertices and triangles to the MeshBuilder. PolygonizeCellsLod works on coarser cells, adds six
 * transition faces and shifts border vertices, and all the samplers read chunkGrid.
 */
using UnityEngine;

public class MeshGeneratorMC2 : ChunkMeshGenerator
{
	/// <summary>
	/// Width of chunkGrid. Local columns -1 through 17 of the centre chunk map to entries 0 through
	/// 18, giving 19 per side and 19 * 19 = 361 entries in all. This matches the literal 19 used in
	/// the index expressions.
	/// </summary>
	private const int ChunkGridWidth = 19;

	private const int CellScale = 1;

	/// <summary>
	/// Neighbour chunks are addressed by [dx, dz], with each offset in -1..1. [0, 0] is the chunk
	/// being meshed.
	/// </summary>
	private ChunkCacheNeighborChunks neighborChunks;

	/// <summary>
	/// Vertex cache for one z layer, indexed [slab-relative y, x, slot]. Slot 0 holds a vertex
	/// lying exactly on the cell's corner 7. The other slots hold edge vertices under the slot the
	/// table gives, so later cells can reuse them instead of creating duplicates.
	/// </summary>
	private ushort[,,] vertexCacheDeckA = new ushort[16, 16, 4];

	private ushort[,,] vertexCacheDeckB = new ushort[16, 16, 4];

	/// <summary>
	/// Holds deck A and deck B. The z loop flips a bit so that one serves as the current layer's
	/// deck while the other still holds the previous layer's indices. Deck contents are not cleared
	/// between calls.
	/// </summary>
	private ushort[][,,] vertexCacheDecks = new ushort[2][,,];

	/// <summary>
	/// Half-block offset added to every emitted position: through drawOffset in PolygonizeCells and
	/// directly in PolygonizeCellsLod.
	/// </summary>
	private static readonly Vector3 CellCenterOffset = new Vector3(0.5f, 0.5f, 0.5f);

	/// <summary>
	/// Scratch vertex pool shared by every polygonize method. Only the first vertexCount entries
	/// written during the current pass are meaningful.
	/// </summary>
	private MeshTables.BuildVertex[] buildVertices = new MeshTables.BuildVertex[8192];

	/// <summary>
	/// Triangle scratch pool. 8192 is also the limit the cell loops check before writing a cell's
	/// triangles.
	/// </summary>
	private MeshTables.BuildTriangle[] buildTriangles = new MeshTables.BuildTriangle[8192];

	/// <summary>
	/// Densities of the current cell's eight corners, in CornerOffsets order: bit 0 = +x, bit 1 =
	/// +y, bit 2 = +z.
	/// </summary>
	private sbyte[] cornerDensities = new sbyte[8];

	/// <summary>
	/// Maps a cell's table-local vertex numbers to buildVertices indices while that cell's
	/// triangles are written.
	/// </summary>
	private ushort[] cellVertexIndices = new ushort[12];

	/// <summary>
	/// Highest y worth polygonizing for each column, indexed x + z * 16 and filled by createMesh.
	/// </summary>
	private int[] columnHeights = new int[256];

	/// <summary>
	/// Chunk reference owning each column around the region, indexed (x + 1) + (z + 1) * 19 for
	/// local x and z from -1 to 17.
	/// </summary>
	private IChunk[] chunkGrid = new IChunk[361];

	/// <summary>
	/// Corner i sits at (i &amp; 1, (i &gt;&gt; 1) &amp; 1, (i &gt;&gt; 2) &amp; 1). The case-code
	/// bits and the edge decoding in the polygonizers rely on this ordering.
	/// </summary>
	private static readonly Vector3i[] CornerOffsets = new Vector3i[8]
	{
		new Vector3i(0, 0, 0),
		new Vector3i(1, 0, 0),
		new Vector3i(0, 1, 0),
		new Vector3i(1, 1, 0),
		new Vector3i(0, 0, 1),
		new Vector3i(1, 0, 1),
		new Vector3i(0, 1, 1),
		new Vector3i(1, 1, 1)
	};

	/// <summary>
	/// The 2x2 footprint in x and z over which SampleLight takes its maximum.
	/// </summary>
	private static readonly Vector2i[] LightSampleOffsets = new Vector2i[4]
	{
		Vector2i.zero,
		new Vector2i(1, 0),
		new Vector2i(0, 1),
		new Vector2i(1, 1)
	};

	/// <summary>
	/// Sample points of one transition cell. Entries 0 to 8 form a 3x3 grid on the face, row-major
	/// with u across and v down. Entries 9 to 12 repeat the outer corners 0, 2, 6 and 8.
	/// </summary>
	private Vector3i[] transitionPositions = new Vector3i[13];

	private sbyte[] transitionDensities = new sbyte[13];

	/// <summary>
	/// Maps table-local vertex numbers of one transition cell to buildVertices indices.
	/// </summary>
	private ushort[] transitionVertexIndices = new ushort[12];

	/// <summary>
	/// Two alternating row caches for transition faces, indexed [cell column j, slot]. The row loop
	/// swaps them the same way the regular decks are swapped per layer.
	/// </summary>
	private ushort[][,] transitionVertexDecks = new ushort[2][,]
	{
		new ushort[16, 10],
		new ushort[16, 10]
	};

	/// <summary>
	/// Per face: u step along x, u step along y, v step along y, v step along z, each multiplied by
	/// half a LOD cell. Faces 0 and 1 span y and z, faces 2 and 3 span x and z, and faces 4 and 5
	/// span x and y.
	/// </summary>
	private static readonly byte[,] TransitionFaceSteps = new byte[6, 4]
	{
		{ 0, 1, 0, 1 },
		{ 0, 1, 0, 1 },
		{ 1, 0, 0, 1 },
		{ 1, 0, 0, 1 },
		{ 1, 0, 1, 0 },
		{ 1, 0, 1, 0 }
	};

	/// <summary>
	/// Face origin in units of half a LOD cell. 32 half cells equal the 16-cell extent, so faces 0,
	/// 2 and 4 lie on the far x, y and z boundaries, and faces 1, 3 and 5 lie at zero.
	/// </summary>
	private static readonly byte[,] TransitionFaceOrigins = new byte[6, 3]
	{
		{ 32, 0, 0 },
		{ 0, 0, 0 },
		{ 0, 32, 0 },
		{ 0, 0, 0 },
		{ 0, 0, 32 },
		{ 0, 0, 0 }
	};

	/// <summary>
	/// Compared with bit 7 of a transition cell class. The result decides whether that face's
	/// triangles keep table order or swap their second and third vertices.
	/// </summary>
	private static readonly byte[] TransitionFaceWinding = new byte[6] { 0, 128, 128, 0, 0, 128 };

	/// <summary>
	/// The neighbour block cache goes to the base class. The neighbour chunk cache is kept for
	/// createMesh and the samplers.
	/// </summary>
	public MeshGeneratorMC2(INeighborBlockCache _nBlocks, ChunkCacheNeighborChunks _nChunks)
		: base(_nBlocks)
	{
		neighborChunks = _nChunks;
	}

	/// <summary>
	/// Runs the base class's work first, then meshes the region into the terrain MeshBuilder. It
	/// returns early when no surface can cross the slab, or when the slab starts at or above every
	/// column's height limit.
	/// </summary>
	protected override void createMesh(Vector3i _worldPos, Vector3 _drawPosOffset, Vector3i _start, Vector3i _end, MeshBuilder[] _meshes, bool _bCalcAmbientLight, bool _bOnlyDistortVertices)
	{
		base.createMesh(_worldPos, _drawPosOffset, _start, _end, _meshes, _bCalcAmbientLight, _bOnlyDistortVertices);
		// Only the slab from _start.y to _start.y + 15 is polygonized below; y is its base layer.
		int y = _start.y;
		// A layer with one shared density cannot hold a surface. The slab is skipped only when the
		// centre chunk and its four edge neighbours report that same value on every layer from y -
		// 1 to _end.y + 1, one layer past each end.
		if (neighborChunks[0, 0].HasSameDensityValue(y))
		{
			int sameDensityValue = neighborChunks[0, 0].GetSameDensityValue(y);
			bool hasDifference = false;
			for (int i = y - 1; i <= _end.y + 1; i++)
			{
				if (!neighborChunks[0, 0].HasSameDensityValue(i) || neighborChunks[0, 0].GetSameDensityValue(i) != sameDensityValue || !neighborChunks[1, 0].HasSameDensityValue(i) || neighborChunks[1, 0].GetSameDensityValue(i) != sameDensityValue || !neighborChunks[-1, 0].HasSameDensityValue(i) || neighborChunks[-1, 0].GetSameDensityValue(i) != sameDensityValue || !neighborChunks[0, 1].HasSameDensityValue(i) || neighborChunks[0, 1].GetSameDensityValue(i) != sameDensityValue || !neighborChunks[0, -1].HasSameDensityValue(i) || neighborChunks[0, -1].GetSameDensityValue(i) != sameDensityValue)
				{
					hasDifference = true;
					break;
				}
			}
			if (!hasDifference)
			{
				return;
			}
		}
		// Fills chunkGrid for columns _start - 1 through _end + 2 in x and z. A local coordinate
		// below 0 picks the -1 neighbour, 16 or more picks the +1 neighbour, and 0..15 picks the
		// centre chunk. Example: x = 16, z = -1 stores neighborChunks[1, -1] at entry 17 + 0 * 19
		// = 17.
		IChunk chunk = neighborChunks[0, 0];
		for (int j = _start.x - 1; j <= _end.x + 2; j++)
		{
			for (int k = _start.z - 1; k <= _end.z + 2; k++)
			{
				if (j >= 0 && j < 16)
				{
					if (k >= 0 && k < 16)
					{
						chunkGrid[(j + 1) + (k + 1) * 19] = chunk;
					}
					else if (k >= 0)
					{
						chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[0, 1];
					}
					else
					{
						chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[0, -1];
					}
				}
				else if (j >= 0)
				{
					if (k >= 0 && k < 16)
					{
						chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[1, 0];
					}
					else if (k >= 0)
					{
						chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[1, 1];
					}
					else
					{
						chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[1, -1];
					}
				}
				else if (k >= 0 && k < 16)
				{
					chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[-1, 0];
				}
				else if (k >= 0)
				{
					chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[-1, 1];
				}
				else
				{
					chunkGrid[(j + 1) + (k + 1) * 19] = neighborChunks[-1, -1];
				}
			}
		}
		// Builds the column height limits. Each column takes the highest of its own height and its
		// eight neighbours' heights, clamps that to _end.y, adds one and caps the result at 255.
		// Example: neighbours up to 40 with _end.y at 255 give 41, so cells up to y = 41 are
		// polygonized.
		int maxHeight = 0;
		for (int l = _start.x; l <= _end.x; l++)
		{
			for (int m = _start.z; m <= _end.z; m++)
			{
				// The nine heights are the column and its eight neighbours. Each is read from the
				// chunk chunkGrid assigns to that column, using ToLocalIndex on the local
				// coordinates.
				heights[0] = chunkGrid[(l + 1) + (m + 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l, m));
				heights[1] = chunkGrid[l + 1 + 1 + (m + 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l + 1, m));
				heights[2] = chunkGrid[(l + 1) + (m + 1 - 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l, m - 1));
				heights[3] = chunkGrid[l + 1 - 1 + (m + 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l - 1, m));
				heights[4] = chunkGrid[(l + 1) + (m + 1 + 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l, m + 1));
				heights[5] = chunkGrid[l + 1 + 1 + (m + 1 + 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l + 1, m + 1));
				heights[6] = chunkGrid[l + 1 + 1 + (m + 1 - 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l + 1, m - 1));
				heights[7] = chunkGrid[l + 1 - 1 + (m + 1 + 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l - 1, m + 1));
				heights[8] = chunkGrid[l + 1 - 1 + (m + 1 - 1) * 19].GetHeight(ChunkCoordinates.ToLocalIndex(l - 1, m - 1));
				int columnHeight = heights[0];
				for (int n = 1; n < heights.Length; n++)
				{
					if (columnHeight < heights[n])
					{
						columnHeight = heights[n];
					}
				}
				columnHeight = GameUtils.MinInt(_end.y, columnHeight);
				columnHeight++;
				columnHeight = GameUtils.MinInt(255, columnHeight);
				// Indexed by local column, so this loop expects _start and _end to lie within
				// 0..15.
				columnHeights[l + m * 16] = columnHeight;
				maxHeight = GameUtils.MaxInt(maxHeight, columnHeight);
			}
		}
		// When the slab base is at or above every column limit, no cell would pass the height
		// test, so the grid is cleared and nothing is emitted.
		if (y >= maxHeight)
		{
			System.Array.Clear(chunkGrid, 0, chunkGrid.Length);
			return;
		}
		// The slab is always 16 layers tall, matching the first dimension of the vertex caches.
		// CellCenterOffset is passed in as part of the draw offset.
		PolygonizeCells(CellCenterOffset + _drawPosOffset, new Vector3i(_start.x, y, _start.z), new Vector3i(_end.x, y + 15, _end.z), _meshes[MeshDescription.TerrainMeshIndex]);
		// Leaves chunkGrid holding no chunk references between calls.
		System.Array.Clear(chunkGrid, 0, chunkGrid.Length);
	}

	/// <summary>
	/// Density at local x and z in -1..17 and absolute y. Anything below layer 0 reads as terrain
	/// and anything from 256 up reads as air, so cells at the world limits still get a defined
	/// value.
	/// </summary>
	private sbyte SampleDensity(int x, int y, int z)
	{
		int blockY = y;
		if (blockY < 0)
		{
			return MarchingCubes.DensityTerrain;
		}
		if (blockY >= 256)
		{
			return MarchingCubes.DensityAir;
		}
		sbyte density = chunkGrid[x + 1 + (z + 1) * 19].GetDensity(ChunkDensityLayer.CalcOffset(x, z), blockY);
		return density;
	}

	/// <summary>
	/// Packs the top and south-side texture ids of the block at the given cell corner. If the
	/// corner block is not terrain, it falls back to the block one below. It returns -1 when
	/// neither is terrain or when the block has no top texture.
	/// </summary>
	private int GetCornerTexture(int x, int y, int z, int corner)
	{
		int blockX = x + CornerOffsets[corner].x;
		int blockY = y + CornerOffsets[corner].y;
		int blockZ = z + CornerOffsets[corner].z;
		// The & 0xF turns x = 16 into local 0 and x = -1 into local 15 of the neighbour that
		// chunkGrid selects for that column.
		BlockValue block = chunkGrid[blockX + 1 + (blockZ + 1) * 19].GetBlock(blockX & 0xF, blockY, blockZ & 0xF);
		if (!Block.BlocksById[block.type].Shape.IsTerrain())
		{
			blockY--;
			block = chunkGrid[blockX + 1 + (blockZ + 1) * 19].GetBlock(blockX & 0xF, blockY, blockZ & 0xF);
			if (!Block.BlocksById[block.type].Shape.IsTerrain())
			{
				return -1;
			}
		}
		int topTexture = Block.BlocksById[block.type].GetTextureId(block, BlockFace.Top);
		if (topTexture != -1)
		{
			int sideTexture = Block.BlocksById[block.type].GetTextureId(block, BlockFace.South);
			return VoxelMeshTerrain.EncodeTexIds(topTexture, sideTexture);
		}
		return -1;
	}

	/// <summary>
	/// Computes sun and block light for a cell. Each is the maximum over the 2x2 columns at x..x+1,
	/// z..z+1 and the two layers y and y+1. That is eight reads per light type, each from the chunk
	/// that chunkGrid assigns to the column.
	/// </summary>
	private void SampleLight(int x, int y, int z, out byte sunLight, out byte blockLight)
	{
		int x0 = x + LightSampleOffsets[0].x;
		int z0 = z + LightSampleOffsets[0].y;
		int chunk0 = 1 + x0 + (1 + z0) * 19;
		int x1 = x + LightSampleOffsets[1].x;
		int z1 = z + LightSampleOffsets[1].y;
		int chunk1 = 1 + x1 + (1 + z1) * 19;
		int x2 = x + LightSampleOffsets[2].x;
		int z2 = z + LightSampleOffsets[2].y;
		int chunk2 = 1 + x2 + (1 + z2) * 19;
		int x3 = x + LightSampleOffsets[3].x;
		int z3 = z + LightSampleOffsets[3].y;
		int chunk3 = 1 + x3 + (1 + z3) * 19;
		byte sunLow = (byte)GameUtils.MaxOfFourInt(chunkGrid[chunk0].GetLight(x0, y, z0, Chunk.LIGHT_TYPE.SUN), chunkGrid[chunk1].GetLight(x1, y, z1, Chunk.LIGHT_TYPE.SUN), chunkGrid[chunk2].GetLight(x2, y, z2, Chunk.LIGHT_TYPE.SUN), chunkGrid[chunk3].GetLight(x3, y, z3, Chunk.LIGHT_TYPE.SUN));
		byte sunHigh = (byte)GameUtils.MaxOfFourInt(chunkGrid[chunk0].GetLight(x0, y + 1, z0, Chunk.LIGHT_TYPE.SUN), chunkGrid[chunk1].GetLight(x1, y + 1, z1, Chunk.LIGHT_TYPE.SUN), chunkGrid[chunk2].GetLight(x2, y + 1, z2, Chunk.LIGHT_TYPE.SUN), chunkGrid[chunk3].GetLight(x3, y + 1, z3, Chunk.LIGHT_TYPE.SUN));
		byte blockLow = (byte)GameUtils.MaxOfFourInt(chunkGrid[chunk0].GetLight(x0, y, z0, Chunk.LIGHT_TYPE.BLOCK), chunkGrid[chunk1].GetLight(x1, y, z1, Chunk.LIGHT_TYPE.BLOCK), chunkGrid[chunk2].GetLight(x2, y, z2, Chunk.LIGHT_TYPE.BLOCK), chunkGrid[chunk3].GetLight(x3, y, z3, Chunk.LIGHT_TYPE.BLOCK));
		byte blockHigh = (byte)GameUtils.MaxOfFourInt(chunkGrid[chunk0].GetLight(x0, y + 1, z0, Chunk.LIGHT_TYPE.BLOCK), chunkGrid[chunk1].GetLight(x1, y + 1, z1, Chunk.LIGHT_TYPE.BLOCK), chunkGrid[chunk2].GetLight(x2, y + 1, z2, Chunk.LIGHT_TYPE.BLOCK), chunkGrid[chunk3].GetLight(x3, y + 1, z3, Chunk.LIGHT_TYPE.BLOCK));
		sunLight = GameUtils.MaxByte(sunLow, sunHigh);
		blockLight = GameUtils.MaxByte(blockLow, blockHigh);
	}

	/// <summary>
	/// Runs marching cubes over unit cells from start to end, with z outermost, then y, then x. It
	/// collects vertices and triangles in the scratch pools, then filters them and appends the
	/// survivors to mesh. Positions are stored in 8.8 fixed point with y relative to start.y;
	/// drawOffset and start.y are added back only at output.
	/// </summary>
	private void PolygonizeCells(Vector3 drawOffset, Vector3i start, Vector3i end, MeshBuilder mesh)
	{
		vertexCacheDecks[0] = vertexCacheDeckA;
		vertexCacheDecks[1] = vertexCacheDeckB;
		int vertexCount = 0;
		int triangleCount = 0;
		byte deck = 0;
		// Bit 0 means a cell at x - 1 was visited in this row; bit 1 means a row at y - 1 exists
		// in this layer; bit 2 means a previous z layer exists. A table reuse direction is
		// honoured only when all of its bits are set, so the first cell of a pass never reuses.
		int reuseMask = 0;
		// Set when the triangle pool would overflow. It ends all three loops, and whatever was
		// built so far is still output.
		bool buffersFull = false;
		for (int i = start.z; i <= end.z && !buffersFull; i++)
		{
			ushort[,,] currentDeck = vertexCacheDecks[deck];
			ushort[,,] previousDeck = vertexCacheDecks[deck ^ 1];
			for (int j = start.y; j <= end.y && !buffersFull; j++)
			{
				int localY = j - start.y;
				for (int k = start.x; k <= end.x; k++)
				{
					// Cells above their column's height limit are skipped. j is absolute here,
					// while the vertex positions use localY.
					if (j / 1 > columnHeights[k / 1 + i / 1 * 16])
					{
						continue;
					}
					SampleLight(k, j, i, out var sunLight, out var blockLight);
					// Corner 7 is read first because its value also decides whether an on-corner
					// vertex is created for this cell.
					sbyte density = SampleDensity(k + 1, j + 1, i + 1);
					byte material = 0;
					cornerDensities[0] = SampleDensity(k, j, i);
					cornerDensities[1] = SampleDensity(k + 1, j, i);
					cornerDensities[2] = SampleDensity(k, j + 1, i);
					cornerDensities[3] = SampleDensity(k + 1, j + 1, i);
					cornerDensities[4] = SampleDensity(k, j, i + 1);
					cornerDensities[5] = SampleDensity(k + 1, j, i + 1);
					cornerDensities[6] = SampleDensity(k, j + 1, i + 1);
					cornerDensities[7] = density;
					// Case code: bit i is the sign bit of corner i's density, shifted into place.
					// Example: corner 3 at -5 (0xFB) shifts right by 4 to -1, and masking with 8
					// gives 8. A non-negative density contributes 0.
					int caseCode = (cornerDensities[0] >> 7) & 1;
					caseCode |= (cornerDensities[1] >> 6) & 2;
					caseCode |= (cornerDensities[2] >> 5) & 4;
					caseCode |= (cornerDensities[3] >> 4) & 8;
					caseCode |= (cornerDensities[4] >> 3) & 0x10;
					caseCode |= (cornerDensities[5] >> 2) & 0x20;
					caseCode |= (cornerDensities[6] >> 1) & 0x40;
					caseCode |= (density & 0x80);
					// A zero at corner 7 places a vertex exactly on that corner, at (k + 1, localY
					// + 1, i + 1) scaled by 256, and caches it in slot 0. Later cells whose
					// corners coincide with this point fetch it through the corner reuse below.
					if (density == 0)
					{
						ushort cornerVertex = (ushort)vertexCount++;
						currentDeck[localY, k, 0] = cornerVertex;
						buildVertices[cornerVertex].position0 = new Vector3i(k + 1 << 8, localY + 1 << 8, i + 1 << 8);
						buildVertices[cornerVertex].normal = CalcNormal(new Vector3i(k + 1, localY + 1, i + 1));
						buildVertices[cornerVertex].material = material;
						buildVertices[cornerVertex].nextIndex = 0;
						buildVertices[cornerVertex].texture = GetCornerTexture(k, j, i, 7);
					}
					// Skips cells whose eight corners all share one sign. density >> 7 is 0 or -1,
					// so the code is compared with 0 or 0xFF, that is, cases 0 and 255.
					if (((uint)caseCode ^ ((uint)(density >> 7) & 0xFFu)) != 0)
					{
						byte cellClass = MeshTables.RegularCellClass[caseCode];
						MeshTables.CellTriangulation cell = MeshTables.RegularCellData[0, cellClass];
						int cellTriangleCount = cell.GetTriangleCount();
						// Stops before a cell would push the triangle count past the 8192-entry
						// pool.
						if (triangleCount + cellTriangleCount > 8192)
						{
							buffersFull = true;
							break;
						}
						int cellVertexCount = cell.GetVertexCount();
						ushort[] vertexData = MeshTables.RegularVertexData[caseCode];
						// Each edge code carries corner1 in bits 0-3, corner0 in bits 4-7, the
						// cache slot in bits 8-11 and the reuse direction in bits 12-15.
						for (int l = 0; l < cellVertexCount; l++)
						{
							int vertexIndex;
							ushort edgeCode = vertexData[l];
							ushort corner0 = (ushort)((edgeCode >> 4) & 0xF);
							ushort corner1 = (ushort)(edgeCode & 0xF);
							int density0 = cornerDensities[corner0];
							int density1 = cornerDensities[corner1];
							// edgeT is the weight of corner0 in 1/256 steps, which places the
							// vertex where the linear density crosses zero. Example: density0 =
							// -20 and density1 = 60 give 60 * 256 / 80 = 192. The vertex then lies
							// a quarter of the way from corner0 to corner1.
							int edgeT = (density1 << 8) / (density1 - density0);
							Vector3i pos0 = new Vector3i(k + (corner0 & 1), localY + ((corner0 >> 1) & 1), i + ((corner0 >> 2) & 1));
							Vector3i pos1 = new Vector3i(k + (corner1 & 1), localY + ((corner1 >> 1) & 1), i + ((corner1 >> 2) & 1));
							// A fractional weight means the crossing lies strictly inside the
							// edge. edgeT = 0 (density1 is zero) puts the vertex on corner1. edgeT
							// = 256 (density0 is zero) puts it on corner0, which the last branch
							// handles.
							if ((edgeT & 0xFF) != 0)
							{
								int edgeSlot = (edgeCode >> 8) & 0xF;
								int reuseDirection = (edgeCode >> 12) & 0xF;
								// Reuse direction bit 0 steps back in x, bit 1 steps back in y,
								// and bit 2 switches to the previous z layer's deck. The vertex is
								// read from that neighbouring cell's cached slot.
								if ((reuseDirection & reuseMask) == reuseDirection)
								{
									if ((reuseDirection & 4) != 0)
									{
										vertexIndex = previousDeck[localY - ((reuseDirection >> 1) & 1), k - (reuseDirection & 1), edgeSlot];
									}
									else
									{
										vertexIndex = currentDeck[localY - (reuseDirection >> 1), k - (reuseDirection & 1), edgeSlot];
									}
								}
								else
								{
									// New edge vertex. Its position is corner0 * edgeT + corner1 *
									// (256 - edgeT), already scaled by 256 because the corners are
									// whole cell coordinates. Its texture comes from the endpoint
									// with the smaller density.
									vertexIndex = (ushort)vertexCount++;
									int edgeU = 256 - edgeT;
									buildVertices[vertexIndex].position0 = pos0 * (float)edgeT + pos1 * (float)edgeU;
									buildVertices[vertexIndex].normal = CalcEdgeNormal(pos0, pos1, edgeT, edgeU);
									buildVertices[vertexIndex].material = material;
									buildVertices[vertexIndex].nextIndex = 0;
									buildVertices[vertexIndex].texture = GetCornerTexture(k, j, i, (density0 < density1) ? corner0 : corner1);
									// Only edges ending at corner 7 are cached, since cells at
									// higher x, y or z share those edges.
									if (corner1 == 7)
									{
										currentDeck[localY, k, edgeSlot] = (ushort)vertexIndex;
									}
									cellVertexIndices[l] = (ushort)vertexIndex;
								}
							}
							else if (edgeT == 0)
							{
								// This cell's own corner 7 already received its vertex in slot 0
								// above, when its density was zero.
								if (corner1 == 7)
								{
									vertexIndex = currentDeck[localY, k, 0];
								}
								else
								{
									// corner1 ^ 7 is the direction of the neighbouring cell whose
									// corner 7 is this point. Example: corner 6 at (0,1,1) gives
									// 1, the cell at x - 1. Without that neighbour, a fresh corner
									// vertex is created, and it is not cached.
									int cornerReuse = corner1 ^ 7;
									if ((cornerReuse & reuseMask) == cornerReuse)
									{
										if ((cornerReuse & 4) != 0)
										{
											vertexIndex = previousDeck[localY - ((cornerReuse >> 1) & 1), k - (cornerReuse & 1), 0];
										}
										else
										{
											vertexIndex = currentDeck[localY - (cornerReuse >> 1), k - (cornerReuse & 1), 0];
										}
									}
									else
									{
										vertexIndex = (ushort)vertexCount++;
										buildVertices[vertexIndex].position0 = new Vector3i(pos1.x << 8, pos1.y << 8, pos1.z << 8);
										buildVertices[vertexIndex].normal = CalcNormal(pos1);
										buildVertices[vertexIndex].material = material;
										buildVertices[vertexIndex].nextIndex = 0;
										buildVertices[vertexIndex].texture = GetCornerTexture(k, j, i, corner1);
										cellVertexIndices[l] = (ushort)vertexIndex;
									}
								}
							}
							else
							{
								// Same corner lookup for corner0, used when density0 is zero and
								// edgeT came out as 256.
								int cornerReuse = corner0 ^ 7;
								if ((cornerReuse & reuseMask) == cornerReuse)
								{
									if ((cornerReuse & 4) != 0)
									{
										vertexIndex = previousDeck[localY - ((cornerReuse >> 1) & 1), k - (cornerReuse & 1), 0];
									}
									else
									{
										vertexIndex = currentDeck[localY - (cornerReuse >> 1), k - (cornerReuse & 1), 0];
									}
								}
								else
								{
									vertexIndex = (ushort)vertexCount++;
									buildVertices[vertexIndex].position0 = new Vector3i(pos0.x << 8, pos0.y << 8, pos0.z << 8);
									buildVertices[vertexIndex].normal = CalcNormal(pos0);
									buildVertices[vertexIndex].material = material;
									buildVertices[vertexIndex].nextIndex = 0;
									buildVertices[vertexIndex].texture = GetCornerTexture(k, j, i, corner0);
									cellVertexIndices[l] = (ushort)vertexIndex;
								}
							}
							// Every branch ends here, so cellVertexIndices[l] holds the chosen
							// index whether the vertex was reused or created.
							cellVertexIndices[l] = (ushort)vertexIndex;
						}
						// Each triangle of the cell maps the table vertex numbers in
						// cell.vertexIndex through cellVertexIndices and carries the cell's light
						// values.
						if (material != byte.MaxValue)
						{
							byte[] triangleIndices = cell.vertexIndex;
							int offset = 0;
							for (int m = 0; m < cellTriangleCount; m++)
							{
								buildTriangles[triangleCount + m].index0 = cellVertexIndices[triangleIndices[0 + offset]];
								buildTriangles[triangleCount + m].index1 = cellVertexIndices[triangleIndices[1 + offset]];
								buildTriangles[triangleCount + m].index2 = cellVertexIndices[triangleIndices[2 + offset]];
								buildTriangles[triangleCount + m].sun = sunLight;
								buildTriangles[triangleCount + m].block = blockLight;
								offset += 3;
							}
							triangleCount += cellTriangleCount;
						}
					}
					// Marks that the next cell in this row has an x - 1 neighbour.
					reuseMask |= 1;
				}
				// New row: clear the x bit, keep the z bit and set the y bit.
				reuseMask = (reuseMask | 2) & 6;
			}
			// New z layer: only the previous-layer bit remains. The decks swap, so this layer's
			// entries become previousDeck.
			reuseMask = 4;
			deck ^= 1;
		}
		// Keeps vertices whose fixed-point position lies in 0..4096 on every axis, i.e. inside the
		// 16-block region, and gives each a compact remapIndex. Bits 1 to 3 of statusFlags copy
		// bit 12 of x, y and z. Within that range, bit 12 is set only at 4096, the far face.
		int remapCount = 0;
		for (int n = 0; n < vertexCount; n++)
		{
			if (buildVertices[n].material != byte.MaxValue)
			{
				Vector3i position = buildVertices[n].position0;
				// (x | y | z) >= 0 is true only when none of the three is negative.
				if ((position.x | position.y | position.z) >= 0 && GameUtils.MaxInt(GameUtils.MaxInt(position.x, position.y), position.z) <= 4096)
				{
					int statusFlags = 1;
					statusFlags |= (position.x >> 11) & 2;
					statusFlags |= (position.y >> 10) & 4;
					statusFlags |= (position.z >> 9) & 8;
					buildVertices[n].statusFlags = (byte)statusFlags;
					buildVertices[n].remapIndex = (ushort)remapCount;
					remapCount++;
					continue;
				}
			}
			buildVertices[n].statusFlags = 0;
		}
		// A triangle survives only if its normal is non-zero and the AND of its vertices' flags
		// with the normal's sign bits is exactly 1. That requires all three vertices to be kept
		// and not all three to lie on a far face whose axis the normal points against. Example: a
		// triangle in x = 4096 with normal.x < 0 gives 1 | 2 = 3 and is dropped.
		for (int tri = 0; tri < triangleCount; tri++)
		{
			ushort index = buildTriangles[tri].index0;
			ushort index2 = buildTriangles[tri].index1;
			ushort index3 = buildTriangles[tri].index2;
			Vector3i faceNormal = Vector3i.Cross(buildVertices[index2].position0 - buildVertices[index].position0, buildVertices[index3].position0 - buildVertices[index].position0);
			int signFlags = ((faceNormal.x >> 31) & 2) | ((faceNormal.y >> 31) & 4) | ((faceNormal.z >> 31) & 8) | 1;
			bool included = (faceNormal.x | faceNormal.y | faceNormal.z) != 0 && (buildVertices[index].statusFlags & buildVertices[index2].statusFlags & buildVertices[index3].statusFlags & signFlags) == 1;
			buildTriangles[tri].inclusionFlag = included;
			if (!included)
			{
				continue;
			}
			byte sun = buildTriangles[tri].sun;
			byte block = buildTriangles[tri].block;
			// The submesh and per-vertex colours come from the three textures and the cell's
			// light. A vertex shared by several triangles keeps the colour of the last triangle
			// processed.
			int subMeshIndex = mesh.FindOrCreateSubMesh(buildVertices[index].texture, buildVertices[index2].texture, buildVertices[index3].texture);
			Color colorForTextureId = mesh.GetColorForTextureId(subMeshIndex, buildVertices[index].texture, sun, block);
			Color colorForTextureId2 = mesh.GetColorForTextureId(subMeshIndex, buildVertices[index2].texture, sun, block);
			Color colorForTextureId3 = mesh.GetColorForTextureId(subMeshIndex, buildVertices[index3].texture, sun, block);
			buildVertices[index].color = colorForTextureId;
			buildVertices[index2].color = colorForTextureId2;
			buildVertices[index3].color = colorForTextureId3;
			buildTriangles[tri].submeshIdx = subMeshIndex;
		}
		// Restores block units: divide by 256, then add back the slab's base y and the draw
		// offset.
		Vector3 meshOffset = new Vector3(0f, start.y / 1, 0f) + drawOffset;
		// Indices are offset by the vertices already in mesh. remapIndex follows the same order in
		// which the vertices are appended here.
		int baseIndex = mesh.Vertices.Count;
		for (int v = 0; v < vertexCount; v++)
		{
			if ((buildVertices[v].statusFlags & 1) != 0)
			{
				mesh.Vertices.Add(buildVertices[v].position0.ToVector3() / 256f / 1f + meshOffset);
				mesh.Colors.Add(buildVertices[v].color);
			}
		}
		for (int tri = 0; tri < triangleCount; tri++)
		{
			if (buildTriangles[tri].inclusionFlag)
			{
				int index4 = buildTriangles[tri].index0;
				int index5 = buildTriangles[tri].index1;
				int index6 = buildTriangles[tri].index2;
				mesh.AddIndices(baseIndex + buildVertices[index4].remapIndex, baseIndex + buildVertices[index5].remapIndex, baseIndex + buildVertices[index6].remapIndex, buildTriangles[tri].submeshIdx);
			}
		}
	}

	/// <summary>
	/// Same cell walk as PolygonizeCells, but cells are 2^lod blocks wide and positions use the
	/// scaled coordinates cellX, cellY and cellZ. Afterwards it runs the six transition faces into
	/// the same pools. It then gives kept regular vertices a position1 through ShiftBorderVertex
	/// and tests regular triangles against those shifted positions.
	/// </summary>
	private void PolygonizeCellsLod(int lod, Vector3i start, Vector3i end, MeshBuilder mesh)
	{
		vertexCacheDecks[0] = vertexCacheDeckA;
		vertexCacheDecks[1] = vertexCacheDeckB;
		int vertexCount = 0;
		int triangleCount = 0;
		byte deck = 0;
		int reuseMask = 0;
		// Cell size in blocks. Example: lod = 2 gives 4, and the cell at k = 3 starts at block x
		// 12.
		int cellSize = 1 << lod;
		bool buffersFull = false;
		for (int i = start.z; i <= end.z && !buffersFull; i++)
		{
			int cellZ = i << lod;
			ushort[,,] currentDeck = vertexCacheDecks[deck];
			ushort[,,] previousDeck = vertexCacheDecks[deck ^ 1];
			for (int j = start.y; j <= end.y && !buffersFull; j++)
			{
				int localY = j - start.y;
				int cellY = j << lod;
				for (int k = start.x; k <= end.x; k++)
				{
					byte material = 0;
					int cellX = k << lod;
					// The column limit is looked up at the cell's first block column.
					if (cellY > columnHeights[cellX + cellZ * 16])
					{
						continue;
					}
					byte sunLight = 15;
					byte blockLight = 15;
					// The initial 15s are overwritten by SampleLight.
					SampleLight(cellX, cellY, cellZ, out sunLight, out blockLight);
					sbyte density = SampleDensity(cellX + cellSize, cellY + cellSize, cellZ + cellSize);
					cornerDensities[0] = SampleDensity(cellX, cellY, cellZ);
					cornerDensities[1] = SampleDensity(cellX + cellSize, cellY, cellZ);
					cornerDensities[2] = SampleDensity(cellX, cellY + cellSize, cellZ);
					cornerDensities[3] = SampleDensity(cellX + cellSize, cellY + cellSize, cellZ);
					cornerDensities[4] = SampleDensity(cellX, cellY, cellZ + cellSize);
					cornerDensities[5] = SampleDensity(cellX + cellSize, cellY, cellZ + cellSize);
					cornerDensities[6] = SampleDensity(cellX, cellY + cellSize, cellZ + cellSize);
					cornerDensities[7] = density;
					int caseCode = (cornerDensities[0] >> 7) & 1;
					caseCode |= (cornerDensities[1] >> 6) & 2;
					caseCode |= (cornerDensities[2] >> 5) & 4;
					caseCode |= (cornerDensities[3] >> 4) & 8;
					caseCode |= (cornerDensities[4] >> 3) & 0x10;
					caseCode |= (cornerDensities[5] >> 2) & 0x20;
					caseCode |= (cornerDensities[6] >> 1) & 0x40;
					caseCode |= (density & 0x80);
					if (density == 0)
					{
						ushort cornerVertex = (ushort)vertexCount++;
						currentDeck[localY, k, 0] = cornerVertex;
						buildVertices[cornerVertex].position0 = new Vector3i(cellX + cellSize << 8, cellY + cellSize << 8, cellZ + cellSize << 8);
						buildVertices[cornerVertex].normal = CalcNormal(new Vector3i(cellX + cellSize, cellY + cellSize, cellZ + cellSize));
						buildVertices[cornerVertex].nextIndex = 0;
						buildVertices[cornerVertex].texture = GetCornerTexture(cellX, cellY, cellZ, 7);
					}
					if (((uint)caseCode ^ ((uint)(density >> 7) & 0xFFu)) != 0)
					{
						byte cellClass = MeshTables.RegularCellClass[caseCode];
						MeshTables.CellTriangulation cell = MeshTables.RegularCellData[0, cellClass];
						int cellTriangleCount = cell.GetTriangleCount();
						if (triangleCount + cellTriangleCount > 8192)
						{
							buffersFull = true;
							break;
						}
						int cellVertexCount = cell.GetVertexCount();
						ushort[] vertexData = MeshTables.RegularVertexData[caseCode];
						for (int l = 0; l < cellVertexCount; l++)
						{
							int vertexIndex;
							ushort edgeCode = vertexData[l];
							ushort corner0 = (ushort)((edgeCode >> 4) & 0xF);
							ushort corner1 = (ushort)(edgeCode & 0xF);
							int density0 = cornerDensities[corner0];
							int density1 = cornerDensities[corner1];
							int edgeT = (density1 << 8) / (density1 - density0);
							// Corners step by cellSize, so pos0 and pos1 are block coordinates and
							// the interpolation below keeps 8 fractional bits.
							Vector3i pos0 = new Vector3i(cellX + cellSize * (corner0 & 1), cellY + cellSize * ((corner0 >> 1) & 1), cellZ + cellSize * ((corner0 >> 2) & 1));
							Vector3i pos1 = new Vector3i(cellX + cellSize * (corner1 & 1), cellY + cellSize * ((corner1 >> 1) & 1), cellZ + cellSize * ((corner1 >> 2) & 1));
							if ((edgeT & 0xFF) != 0)
							{
								int edgeSlot = (edgeCode >> 8) & 0xF;
								int reuseDirection = (edgeCode >> 12) & 0xF;
								if ((reuseDirection & reuseMask) == reuseDirection)
								{
									if ((reuseDirection & 4) != 0)
									{
										vertexIndex = previousDeck[localY - ((reuseDirection >> 1) & 1), k - (reuseDirection & 1), edgeSlot];
									}
									else
									{
										vertexIndex = currentDeck[localY - (reuseDirection >> 1), k - (reuseDirection & 1), edgeSlot];
									}
								}
								else
								{
									vertexIndex = (ushort)vertexCount++;
									edgeT = (density1 << 8) / (density1 - density0);
									int edgeU = 256 - edgeT;
									buildVertices[vertexIndex].position0 = pos0 * (float)edgeT + pos1 * (float)edgeU;
									buildVertices[vertexIndex].normal = CalcEdgeNormal(pos0, pos1, edgeT, edgeU);
									buildVertices[vertexIndex].nextIndex = 0;
									buildVertices[vertexIndex].texture = GetCornerTexture(cellX, cellY, cellZ, (density0 < density1) ? corner0 : corner1);
									if (corner1 == 7)
									{
										currentDeck[localY, k, edgeSlot] = (ushort)vertexIndex;
									}
									cellVertexIndices[l] = (ushort)vertexIndex;
								}
							}
							else if (edgeT == 0)
							{
								if (corner1 == 7)
								{
									vertexIndex = currentDeck[localY, k, 0];
								}
								else
								{
									int cornerReuse = corner1 ^ 7;
									if ((cornerReuse & reuseMask) == cornerReuse)
									{
										if ((cornerReuse & 4) != 0)
										{
											vertexIndex = previousDeck[localY - ((cornerReuse >> 1) & 1), k - (cornerReuse & 1), 0];
										}
										else
										{
											vertexIndex = currentDeck[localY - (cornerReuse >> 1), k - (cornerReuse & 1), 0];
										}
									}
									else
									{
										vertexIndex = (ushort)vertexCount++;
										buildVertices[vertexIndex].position0 = new Vector3i(pos1.x << 8, pos1.y << 8, pos1.z << 8);
										buildVertices[vertexIndex].normal = CalcNormal(pos1);
										buildVertices[vertexIndex].nextIndex = 0;
										buildVertices[vertexIndex].texture = GetCornerTexture(cellX, cellY, cellZ, corner1);
										cellVertexIndices[l] = (ushort)vertexIndex;
									}
								}
							}
							else
							{
								int cornerReuse = corner0 ^ 7;
								if ((cornerReuse & reuseMask) == cornerReuse)
								{
									if ((cornerReuse & 4) != 0)
									{
										vertexIndex = previousDeck[localY - ((cornerReuse >> 1) & 1), k - (cornerReuse & 1), 0];
									}
									else
									{
										vertexIndex = currentDeck[localY - (cornerReuse >> 1), k - (cornerReuse & 1), 0];
									}
								}
								else
								{
									vertexIndex = (ushort)vertexCount++;
									buildVertices[vertexIndex].position0 = new Vector3i(pos0.x << 8, pos0.y << 8, pos0.z << 8);
									buildVertices[vertexIndex].normal = CalcNormal(pos0);
									buildVertices[vertexIndex].nextIndex = 0;
									buildVertices[vertexIndex].texture = GetCornerTexture(cellX, cellY, cellZ, corner0);
									cellVertexIndices[l] = (ushort)vertexIndex;
								}
							}
							cellVertexIndices[l] = (ushort)vertexIndex;
						}
						if (material != byte.MaxValue)
						{
							// Before writing, the alternate triangulation of this class replaces
							// the primary one if ShouldUseAlternateTriangulation measures a
							// smaller error for it. cellTriangleCount still comes from the primary
							// entry.
							if (ShouldUseAlternateTriangulation(cellClass, cellX, cellY, cellZ, cellSize, cellVertexIndices))
							{
								cell = MeshTables.RegularCellData[1, cellClass];
							}
							byte[] triangleIndices = cell.vertexIndex;
							int offset = 0;
							for (int m = 0; m < cellTriangleCount; m++)
							{
								buildTriangles[triangleCount + m].index0 = cellVertexIndices[triangleIndices[0 + offset]];
								buildTriangles[triangleCount + m].index1 = cellVertexIndices[triangleIndices[1 + offset]];
								buildTriangles[triangleCount + m].index2 = cellVertexIndices[triangleIndices[2 + offset]];
								buildTriangles[triangleCount + m].sun = sunLight;
								buildTriangles[triangleCount + m].block = blockLight;
								offset += 3;
							}
							triangleCount += cellTriangleCount;
						}
					}
					reuseMask |= 1;
				}
				reuseMask = (reuseMask | 2) & 6;
			}
			reuseMask = 4;
			deck ^= 1;
		}
		// Marks where regular output ends and transition output begins; the passes below treat the
		// two ranges differently.
		int regularVertexCount = vertexCount;
		int regularTriangleCount = triangleCount;
		for (int n = 0; n < 6; n++)
		{
			PolygonizeTransitionFace(lod, n, ref vertexCount, ref triangleCount, mesh);
		}
		// Region extent in fixed point: 16 cells of 2^lod blocks, times 256. Example: lod = 1
		// gives 16 << 9 = 8192. shiftBase is that extent's bit (13 for lod 1), so statusFlags bits
		// 1 to 3 again mark vertices on the far faces.
		int maxCoordinate = 16 << 8 + lod;
		int shiftBase = 12 + lod;
		int remapCount = 0;
		for (int v = 0; v < regularVertexCount; v++)
		{
			if (buildVertices[v].material != byte.MaxValue)
			{
				Vector3i position = buildVertices[v].position0;
				if ((position.x | position.y | position.z) >= 0 && GameUtils.MaxInt(GameUtils.MaxInt(position.x, position.y), position.z) <= maxCoordinate)
				{
					int statusFlags = 1;
					statusFlags |= (position.x >> shiftBase - 1) & 2;
					statusFlags |= (position.y >> shiftBase - 2) & 4;
					statusFlags |= (position.z >> shiftBase - 3) & 8;
					buildVertices[v].statusFlags = (byte)statusFlags;
					buildVertices[v].remapIndex = (ushort)remapCount;
					remapCount++;
					// Kept regular vertices receive position1, the border-shifted copy that the
					// triangle test below uses.
					ShiftBorderVertex(lod, v);
					continue;
				}
			}
			buildVertices[v].statusFlags = 0;
		}
		// Transition vertices skip the range test and the far-face bits. They are kept with flag 1
		// unless their material is 255.
		for (int v = regularVertexCount; v < vertexCount; v++)
		{
			if (buildVertices[v].material != byte.MaxValue)
			{
				buildVertices[v].statusFlags = 1;
				buildVertices[v].remapIndex = (ushort)remapCount;
				remapCount++;
			}
			else
			{
				buildVertices[v].statusFlags = 0;
			}
		}
		// Only regular triangles are tested here. The test uses position1, so it sees the shifted
		// geometry.
		for (int tri = 0; tri < regularTriangleCount; tri++)
		{
			int index = buildTriangles[tri].index0;
			int index2 = buildTriangles[tri].index1;
			int index3 = buildTriangles[tri].index2;
			Vector3i faceNormal = Vector3i.Cross(buildVertices[index2].position1 - buildVertices[index].position1, buildVertices[index3].position1 - buildVertices[index].position1);
			int signFlags = ((faceNormal.x >> 31) & 2) | ((faceNormal.y >> 31) & 4) | ((faceNormal.z >> 31) & 8) | 1;
			bool included = (faceNormal.x | faceNormal.y | faceNormal.z) != 0 && (buildVertices[index].statusFlags & buildVertices[index2].statusFlags & buildVertices[index3].statusFlags & signFlags) == 1;
			buildTriangles[tri].inclusionFlag = included;
		}
		int baseIndex = mesh.Vertices.Count;
		for (int v = 0; v < vertexCount; v++)
		{
			if ((buildVertices[v].statusFlags & 1) != 0)
			{
				// Output uses position0 divided by 256, plus CellCenterOffset and start.y.
				mesh.Vertices.Add(buildVertices[v].position0.ToVector3() / 256f + CellCenterOffset + new Vector3(0f, start.y));
				mesh.Colors.Add(buildVertices[v].color);
			}
		}
		for (int tri = 0; tri < triangleCount; tri++)
		{
			if (buildTriangles[tri].inclusionFlag)
			{
				int index4 = buildTriangles[tri].index0;
				int index5 = buildTriangles[tri].index1;
				int index6 = buildTriangles[tri].index2;
				mesh.AddIndices(baseIndex + buildVertices[index4].remapIndex, baseIndex + buildVertices[index5].remapIndex, baseIndex + buildVertices[index6].remapIndex, buildTriangles[tri].submeshIdx);
			}
		}
	}

	/// <summary>
	/// Follows the nextIndex chain from vertexIndex, looking for a copy with the given material.
	/// nextIndex 0 ends a chain; copies are appended at vertexCount, above any existing vertex, so
	/// none lands at index 0. At the end of the chain it appends a copy with the same positions and
	/// normal and texture 0, links it and returns it.
	/// </summary>
	private int GetOrCreateMaterialVertex(int vertexIndex, byte material, ref int vertexCount, int subMeshIndex, MeshBuilder mesh)
	{
		while (true)
		{
			int nextIndex = buildVertices[vertexIndex].nextIndex;
			if (nextIndex == 0)
			{
				nextIndex = vertexCount++;
				buildVertices[vertexIndex].nextIndex = nextIndex;
				buildVertices[nextIndex].position0 = buildVertices[vertexIndex].position0;
				buildVertices[nextIndex].position1 = buildVertices[vertexIndex].position1;
				buildVertices[nextIndex].normal = buildVertices[vertexIndex].normal;
				buildVertices[nextIndex].nextIndex = 0;
				buildVertices[nextIndex].texture = 0;
				return nextIndex;
			}
			if (buildVertices[nextIndex].material == material)
			{
				return nextIndex;
			}
			vertexIndex = nextIndex;
		}
	}

	/// <summary>
	/// Sets position1 to position0 plus a shift for vertices in the first or last LOD cell along
	/// each axis. For each such axis, the tangent is that axis with its normal component removed,
	/// i.e. (I - n nᵀ) times the axis. On the low side, the weight falls from maxShift at the edge
	/// to 0 one cell in. Example: lod = 1 gives cellSize 512 and maxShift 128, and x = 256 gives
	/// 128 * 256 &gt;&gt; 9 = 64.
	/// </summary>
	private void ShiftBorderVertex(int lod, int vertexIndex)
	{
		// Sizes in 8.8 fixed point: one LOD cell, the start of the last cell (15 cells in), and a
		// quarter cell as the largest weight.
		int cellSize = 256 << lod;
		int upperBound = 15 << 8 + lod;
		int maxShift = cellSize >> 2;
		Vector3 normal = buildVertices[vertexIndex].normal;
		int posX = buildVertices[vertexIndex].position0.x;
		Vector3i shift;
		if (posX < cellSize)
		{
			int weight = maxShift * (cellSize - posX) >> 8 + lod;
			Vector3 tangent = new Vector3(1f - normal.x * normal.x, (0f - normal.x) * normal.y, (0f - normal.x) * normal.z);
			shift.x = (int)(tangent.x * 256f) * weight;
			shift.y = (int)(tangent.y * 256f) * weight;
			shift.z = (int)(tangent.z * 256f) * weight;
		}
		else if (posX > upperBound)
		{
			// On the high side, the weight is measured from upperBound + cellSize - 256 and
			// shifted right by 8 only.
			int weight = maxShift * (upperBound + cellSize - 256 - posX) >> 8;
			Vector3 tangent = new Vector3(1f - normal.x * normal.x, (0f - normal.x) * normal.y, (0f - normal.x) * normal.z);
			shift.x = (int)(tangent.x * 256f) * weight;
			shift.y = (int)(tangent.y * 256f) * weight;
			shift.z = (int)(tangent.z * 256f) * weight;
		}
		else
		{
			shift = Vector3i.zero;
		}
		int posY = buildVertices[vertexIndex].position0.y;
		if (posY < cellSize)
		{
			int weight = maxShift * (cellSize - posY) >> 8 + lod;
			Vector3 tangent = new Vector3((0f - normal.x) * normal.y, 1f - normal.y * normal.y, (0f - normal.y) * normal.z);
			shift.x += (int)(tangent.x * 256f) * weight;
			shift.y += (int)(tangent.y * 256f) * weight;
			shift.z += (int)(tangent.z * 256f) * weight;
		}
		else if (posY > upperBound)
		{
			int weight = maxShift * (upperBound + cellSize - 256 - posY) >> 8;
			Vector3 tangent = new Vector3((0f - normal.x) * normal.y, 1f - normal.y * normal.y, (0f - normal.y) * normal.z);
			shift.x += (int)(tangent.x * 256f) * weight;
			shift.y += (int)(tangent.y * 256f) * weight;
			shift.z += (int)(tangent.z * 256f) * weight;
		}
		int posZ = buildVertices[vertexIndex].position0.z;
		if (posZ < cellSize)
		{
			int weight = maxShift * (cellSize - posZ) >> 8 + lod;
			Vector3 tangent = new Vector3((0f - normal.x) * normal.z, (0f - normal.y) * normal.z, 1f - normal.z * normal.z);
			shift.x += (int)(tangent.x * 256f) * weight;
			shift.y += (int)(tangent.y * 256f) * weight;
			shift.z += (int)(tangent.z * 256f) * weight;
		}
		else if (posZ > upperBound)
		{
			int weight = maxShift * (upperBound + cellSize - 256 - posZ) >> 8;
			Vector3 tangent = new Vector3((0f - normal.x) * normal.z, (0f - normal.y) * normal.z, 1f - normal.z * normal.z);
			shift.x += (int)(tangent.x * 256f) * weight;
			shift.y += (int)(tangent.y * 256f) * weight;
			shift.z += (int)(tangent.z * 256f) * weight;
		}
		// The shift components carry an extra factor of 256 from the tangent scaling, which is
		// removed here.
		buildVertices[vertexIndex].position1 = buildVertices[vertexIndex].position0;
		buildVertices[vertexIndex].position1.x += shift.x >> 8;
		buildVertices[vertexIndex].position1.y += shift.y >> 8;
		buildVertices[vertexIndex].position1.z += shift.z >> 8;
	}

	private Vector3 CalcNormal(Vector3i position)
	{
		return Vector3.zero;
	}

	/// <summary>
	/// Blends the two endpoint normals with the same 1/256 weights used for the vertex position,
	/// then normalizes the sum.
	/// </summary>
	private Vector3 CalcEdgeNormal(Vector3i position0, Vector3i position1, int weight0, int weight1)
	{
		Vector3 normal0 = CalcNormal(position0);
		Vector3 normal1 = CalcNormal(position1);
		Vector3 result = normal0 * weight0 + normal1 * weight1;
		result.Normalize();
		return result;
	}

	/// <summary>
	/// Bisects an edge steps times, each time keeping the half whose ends differ in sign (bit 7 of
	/// the XOR). The final pair's densities are returned through density0 and density1. The corners
	/// are value copies, so callers keep their original endpoints. Example: steps 2 on x = 0..4
	/// samples x = 2, then x = 1 or 3.
	/// </summary>
	private void RefineEdge(int steps, Vector3i corner0, Vector3i corner1, ref int density0, ref int density1)
	{
		// The midpoint uses >> 1, so an odd coordinate sum rounds down.
		Vector3i midpoint = corner0 + corner1;
		midpoint.x >>= 1;
		midpoint.y >>= 1;
		midpoint.z >>= 1;
		int midDensity = SampleDensity(midpoint.x, midpoint.y, midpoint.z);
		if (((uint)(density0 ^ midDensity) & 0x80u) != 0)
		{
			corner1 = midpoint;
			density1 = midDensity;
		}
		else
		{
			corner0 = midpoint;
			density0 = midDensity;
		}
		if (steps > 1)
		{
			RefineEdge(steps - 1, corner0, corner1, ref density0, ref density1);
		}
	}

	/// <summary>
	/// Chooses between the two triangulations of a cell class by comparing each against the density
	/// at the cell centre, scaled by 1/127. Internal edges contribute a signed distance from the
	/// centre to the line through two vertices. Triangles onto whose plane the centre projects
	/// inside contribute -normal · p0. Each table's error is its smallest |distance - centre
	/// density|, starting at 2.
	/// </summary>
	private bool ShouldUseAlternateTriangulation(int cellClass, int x, int y, int z, int cellSize, ushort[] vertexIndices)
	{
		// Centre of the cell: half the cell size is added to each corner coordinate.
		cellSize >>= 1;
		x += cellSize;
		y += cellSize;
		z += cellSize;
		float centerDensity = (float)(int)SampleDensity(x, y, z) * 0.007874016f;
		// The centre in the same 8.8 fixed point as position0, so the offsets below are relative
		// to it.
		Vector3i center = new Vector3i(x << 8, y << 8, z << 8);
		MeshTables.InternalEdgeData internalEdgeData = MeshTables.regularInternalEdgeData[0, cellClass];
		int count = internalEdgeData.edgeCount;
		float primaryError = 2f;
		for (int i = 0; i < count; i++)
		{
			Vector3i offset0 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[i, 0]]].position0 - center;
			Vector3i offset1 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[i, 1]]].position0 - center;
			Vector3i offset2 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[i, 2]]].position0 - center;
			Vector3i offset3 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[i, 3]]].position0 - center;
			// 0.00390625 is 1/256; it turns the fixed-point offsets from the centre into block
			// units.
			Vector3 p0 = new Vector3((float)offset0.x * 0.00390625f, (float)offset0.y * 0.00390625f, (float)offset0.z * 0.00390625f);
			Vector3 p1 = new Vector3((float)offset1.x * 0.00390625f, (float)offset1.y * 0.00390625f, (float)offset1.z * 0.00390625f);
			Vector3 p2 = new Vector3((float)offset2.x * 0.00390625f, (float)offset2.y * 0.00390625f, (float)offset2.z * 0.00390625f);
			Vector3 p3 = new Vector3((float)offset3.x * 0.00390625f, (float)offset3.y * 0.00390625f, (float)offset3.z * 0.00390625f);
			Vector3 edge = p1 - p0;
			float projection = Vector3.Dot(p0, edge);
			// Distance from the centre to the line through p0 and p1: the square root of |p0|²
			// minus the squared projection onto the edge. The sign is negated when (edge × (p3 -
			// p2)) · p0 is positive.
			float distance = Mathf.Sqrt(Vector3.Dot(p0, p0) - projection * projection / Vector3.Dot(edge, edge));
			if (Vector3.Dot(Vector3.Cross(edge, p3 - p2), p0) > 0f)
			{
				distance = 0f - distance;
			}
			distance = Mathf.Abs(distance - centerDensity);
			if (distance < primaryError)
			{
				primaryError = distance;
			}
		}
		internalEdgeData = MeshTables.regularInternalEdgeData[1, cellClass];
		count = internalEdgeData.edgeCount;
		float alternateError = 2f;
		for (int j = 0; j < count; j++)
		{
			Vector3i offset0 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[j, 0]]].position0 - center;
			Vector3i offset1 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[j, 1]]].position0 - center;
			Vector3i offset2 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[j, 2]]].position0 - center;
			Vector3i offset3 = buildVertices[vertexIndices[internalEdgeData.vertexIndex[j, 3]]].position0 - center;
			Vector3 p0 = new Vector3((float)offset0.x * 0.00390625f, (float)offset0.y * 0.00390625f, (float)offset0.z * 0.00390625f);
			Vector3 p1 = new Vector3((float)offset1.x * 0.00390625f, (float)offset1.y * 0.00390625f, (float)offset1.z * 0.00390625f);
			Vector3 p2 = new Vector3((float)offset2.x * 0.00390625f, (float)offset2.y * 0.00390625f, (float)offset2.z * 0.00390625f);
			Vector3 p3 = new Vector3((float)offset3.x * 0.00390625f, (float)offset3.y * 0.00390625f, (float)offset3.z * 0.00390625f);
			Vector3 edge = p1 - p0;
			float projection = Vector3.Dot(p0, edge);
			float distance = Mathf.Sqrt(Vector3.Dot(p0, p0) - projection * projection / Vector3.Dot(edge, edge));
			if (Vector3.Dot(Vector3.Cross(edge, p3 - p2), p0) > 0f)
			{
				distance = 0f - distance;
			}
			distance = Mathf.Abs(distance - centerDensity);
			if (distance < alternateError)
			{
				alternateError = distance;
			}
		}
		MeshTables.CellTriangulation cell = MeshTables.RegularCellData[0, cellClass];
		count = cell.GetTriangleCount();
		int offset = 0;
		for (int k = 0; k < count; k++)
		{
			Vector3i offset0 = buildVertices[vertexIndices[cell.vertexIndex[0 + offset]]].position0 - center;
			Vector3i offset1 = buildVertices[vertexIndices[cell.vertexIndex[1 + offset]]].position0 - center;
			Vector3i offset2 = buildVertices[vertexIndices[cell.vertexIndex[2 + offset]]].position0 - center;
			Vector3 p0 = new Vector3((float)offset0.x * 0.00390625f, (float)offset0.y * 0.00390625f, (float)offset0.z * 0.00390625f);
			Vector3 p1 = new Vector3((float)offset1.x * 0.00390625f, (float)offset1.y * 0.00390625f, (float)offset1.z * 0.00390625f);
			Vector3 p2 = new Vector3((float)offset2.x * 0.00390625f, (float)offset2.y * 0.00390625f, (float)offset2.z * 0.00390625f);
			Vector3 edge01 = p1 - p0;
			Vector3 edge02 = p2 - p0;
			Vector3 faceNormal = Vector3.Cross(edge01, edge02);
			Vector3 inward0 = Vector3.Cross(faceNormal, edge01);
			// Inside test: the centre, the origin after the offsets, counts only if it lies on the
			// inner side of all three edges. Only then is the plane distance -faceNormal · p0
			// compared.
			if (Vector3.Dot(inward0, p0) < 0f)
			{
				Vector3 inward1 = Vector3.Cross(faceNormal, p2 - p1);
				if (Vector3.Dot(inward1, p1) < 0f)
				{
					Vector3 inward2 = Vector3.Cross(edge02, faceNormal);
					if (Vector3.Dot(inward2, p2) < 0f)
					{
						float distance = 0f - Vector3.Dot(faceNormal, p0);
						distance = Mathf.Abs(distance - centerDensity);
						if (distance < primaryError)
						{
							primaryError = distance;
						}
					}
				}
			}
			offset += 3;
		}
		cell = MeshTables.RegularCellData[1, cellClass];
		offset = 0;
		count = cell.GetTriangleCount();
		for (int l = 0; l < count; l++)
		{
			Vector3i offset0 = buildVertices[vertexIndices[cell.vertexIndex[0 + offset]]].position0 - center;
			Vector3i offset1 = buildVertices[vertexIndices[cell.vertexIndex[1 + offset]]].position0 - center;
			Vector3i offset2 = buildVertices[vertexIndices[cell.vertexIndex[2 + offset]]].position0 - center;
			Vector3 p0 = new Vector3((float)offset0.x * 0.00390625f, (float)offset0.y * 0.00390625f, (float)offset0.z * 0.00390625f);
			Vector3 p1 = new Vector3((float)offset1.x * 0.00390625f, (float)offset1.y * 0.00390625f, (float)offset1.z * 0.00390625f);
			Vector3 p2 = new Vector3((float)offset2.x * 0.00390625f, (float)offset2.y * 0.00390625f, (float)offset2.z * 0.00390625f);
			Vector3 edge01 = p1 - p0;
			Vector3 edge02 = p2 - p0;
			Vector3 faceNormal = Vector3.Cross(edge01, edge02);
			Vector3 inward0 = Vector3.Cross(faceNormal, edge01);
			if (Vector3.Dot(inward0, p0) < 0f)
			{
				Vector3 inward1 = Vector3.Cross(faceNormal, p2 - p1);
				if (Vector3.Dot(inward1, p1) < 0f)
				{
					Vector3 inward2 = Vector3.Cross(edge02, faceNormal);
					if (Vector3.Dot(inward2, p2) < 0f)
					{
						float distance = 0f - Vector3.Dot(faceNormal, p0);
						distance = Mathf.Abs(distance - centerDensity);
						if (distance < alternateError)
						{
							alternateError = distance;
						}
					}
				}
			}
			offset += 3;
		}
		// Returns true only when the alternate triangulation's error is strictly smaller; ties
		// keep the primary.
		return alternateError < primaryError;
	}

	/// <summary>
	/// Builds one face of transition cells: 16 by 16 coarse cells of 2^lod blocks, each sampled on
	/// a 3x3 grid at half that spacing. Vertices and triangles are appended to the shared pools
	/// through vertexCount and triangleCount. Vertices are reused along a row and from the previous
	/// row. Example: face 2 at lod 1 has halfSize 1, lies at y = 32, and its first cell samples x
	/// and z from 0 to 2.
	/// </summary>
	private void PolygonizeTransitionFace(int lod, int face, ref int vertexCount, ref int triangleCount, MeshBuilder mesh)
	{
		byte deck = 0;
		ushort reuseMask = 0;
		// Half a LOD cell in blocks: lod 1 gives 1, lod 2 gives 2.
		int halfSize = 1 << lod - 1;
		int stepUX = TransitionFaceSteps[face, 0] * halfSize;
		int stepUY = TransitionFaceSteps[face, 1] * halfSize;
		int stepVY = TransitionFaceSteps[face, 2] * halfSize;
		int stepVZ = TransitionFaceSteps[face, 3] * halfSize;
		for (int i = 0; i < 16; i++)
		{
			// Each row starts at the face origin and advances two half steps along v per row. u
			// advances per cell at the end of the inner loop.
			int cellX = TransitionFaceOrigins[face, 0] * halfSize;
			int cellY = TransitionFaceOrigins[face, 1] * halfSize + i * stepVY * 2;
			int cellZ = TransitionFaceOrigins[face, 2] * halfSize + i * stepVZ * 2;
			ushort[,] currentDeck = transitionVertexDecks[deck];
			ushort[,] previousDeck = transitionVertexDecks[deck ^ 1];
			for (int j = 0; j < 16; j++)
			{
				transitionPositions[0] = new Vector3i(cellX, cellY, cellZ);
				transitionPositions[1] = new Vector3i(cellX + stepUX, cellY + stepUY, cellZ);
				transitionPositions[2] = new Vector3i(cellX + stepUX * 2, cellY + stepUY * 2, cellZ);
				transitionPositions[3] = new Vector3i(cellX, cellY + stepVY, cellZ + stepVZ);
				transitionPositions[4] = new Vector3i(cellX + stepUX, cellY + stepUY + stepVY, cellZ + stepVZ);
				transitionPositions[5] = new Vector3i(cellX + stepUX * 2, cellY + stepUY * 2 + stepVY, cellZ + stepVZ);
				transitionPositions[6] = new Vector3i(cellX, cellY + stepVY * 2, cellZ + stepVZ * 2);
				transitionPositions[7] = new Vector3i(cellX + stepUX, cellY + stepUY + stepVY * 2, cellZ + stepVZ * 2);
				transitionPositions[8] = new Vector3i(cellX + stepUX * 2, cellY + stepUY * 2 + stepVY * 2, cellZ + stepVZ * 2);
				// All nine grid samples are read fresh for every cell, including those shared with
				// the previous cell.
				for (int k = 0; k < 9; k++)
				{
					transitionDensities[k] = SampleDensity(transitionPositions[k].x, transitionPositions[k].y, transitionPositions[k].z);
				}
				byte material = 0;
				// Entries 9 to 12 repeat corners 0, 2, 6 and 8 along with their densities. A
				// vertex at sample 12 gets its own slot 7 and is border-shifted, unlike the one at
				// sample 8.
				transitionPositions[9] = transitionPositions[0];
				transitionPositions[10] = transitionPositions[2];
				transitionPositions[11] = transitionPositions[6];
				transitionPositions[12] = transitionPositions[8];
				transitionDensities[9] = transitionDensities[0];
				transitionDensities[10] = transitionDensities[2];
				transitionDensities[11] = transitionDensities[6];
				transitionDensities[12] = transitionDensities[8];
				// Zeros at samples 8, 7 and 5, the cell's far side in u and v, create on-sample
				// vertices cached in slots 0, 1 and 2, with position1 equal to position0.
				if (transitionDensities[8] == 0)
				{
					ushort cornerVertex8 = (ushort)vertexCount++;
					currentDeck[j, 0] = cornerVertex8;
					buildVertices[cornerVertex8].position0 = new Vector3i(transitionPositions[8].x << 8, transitionPositions[8].y << 8, transitionPositions[8].z << 8);
					buildVertices[cornerVertex8].position1 = buildVertices[cornerVertex8].position0;
					buildVertices[cornerVertex8].normal = CalcNormal(transitionPositions[8]);
					buildVertices[cornerVertex8].nextIndex = 0;
				}
				if (transitionDensities[7] == 0)
				{
					ushort cornerVertex7 = (ushort)vertexCount++;
					currentDeck[j, 1] = cornerVertex7;
					buildVertices[cornerVertex7].position0 = new Vector3i(transitionPositions[7].x << 8, transitionPositions[7].y << 8, transitionPositions[7].z << 8);
					buildVertices[cornerVertex7].position1 = buildVertices[cornerVertex7].position0;
					buildVertices[cornerVertex7].normal = CalcNormal(transitionPositions[7]);
					buildVertices[cornerVertex7].nextIndex = 0;
				}
				if (transitionDensities[5] == 0)
				{
					ushort cornerVertex5 = (ushort)vertexCount++;
					currentDeck[j, 2] = cornerVertex5;
					buildVertices[cornerVertex5].position0 = new Vector3i(transitionPositions[5].x << 8, transitionPositions[5].y << 8, transitionPositions[5].z << 8);
					buildVertices[cornerVertex5].position1 = buildVertices[cornerVertex5].position0;
					buildVertices[cornerVertex5].normal = CalcNormal(transitionPositions[5]);
					buildVertices[cornerVertex5].nextIndex = 0;
				}
				if (transitionDensities[12] == 0)
				{
					ushort cornerVertex12 = (ushort)vertexCount++;
					currentDeck[j, 7] = cornerVertex12;
					buildVertices[cornerVertex12].position0 = new Vector3i(transitionPositions[12].x << 8, transitionPositions[12].y << 8, transitionPositions[12].z << 8);
					buildVertices[cornerVertex12].normal = CalcNormal(transitionPositions[12]);
					buildVertices[cornerVertex12].nextIndex = 0;
					ShiftBorderVertex(lod, cornerVertex12);
				}
				// Nine-bit case code: the outer ring 0, 1, 2, 5, 8, 7, 6, 3 supplies bits 0 to 7,
				// and the centre sample 4 supplies bit 8, each taken from its density's sign bit.
				int caseCode = (transitionDensities[0] >> 7) & 1;
				caseCode |= (transitionDensities[1] >> 6) & 2;
				caseCode |= (transitionDensities[2] >> 5) & 4;
				caseCode |= (transitionDensities[5] >> 4) & 8;
				caseCode |= (transitionDensities[8] >> 3) & 0x10;
				caseCode |= (transitionDensities[7] >> 2) & 0x20;
				caseCode |= (transitionDensities[6] >> 1) & 0x40;
				caseCode |= (transitionDensities[3] & 0x80);
				caseCode |= (transitionDensities[4] << 1) & 0x100;
				// Skips cells whose nine samples all share a sign, by comparing against 0 or
				// 0x1FF.
				if (((uint)caseCode ^ ((uint)(transitionDensities[8] >> 7) & 0x1FFu)) != 0)
				{
					// Bits 0 to 6 of the class select the triangulation; bit 7 is the winding flag
					// tested below.
					byte cellClass = MeshTables.TransitionCellClass[caseCode];
					MeshTables.TransitionCellData transitionCellData = MeshTables.transitionCellData[cellClass & 0x7F];
					int cellTriangleCount = transitionCellData.GetTriangleCount();
					// Unlike the regular loop, running out of triangle space here abandons the
					// rest of this face.
					if (triangleCount + cellTriangleCount > 8192)
					{
						return;
					}
					int cellVertexCount = transitionCellData.GetVertexCount();
					ushort[] vertexData = MeshTables.TransitionVertexData[caseCode];
					for (int l = 0; l < cellVertexCount; l++)
					{
						ushort edgeCode = vertexData[l];
						ushort corner0 = (ushort)((edgeCode >> 4) & 0xF);
						ushort corner1 = (ushort)(edgeCode & 0xF);
						int density0 = transitionDensities[corner0];
						int density1 = transitionDensities[corner1];
						int edgeT = (density1 << 8) / (density1 - density0);
						int vertexIndex;
						if ((edgeT & 0xFF) != 0)
						{
							ushort edgeSlot = (ushort)((edgeCode >> 8) & 0xF);
							ushort reuseDirection = (ushort)((edgeCode >> 12) & 0xF);
							// Bit 0 of the reuse direction steps back one cell in the row, and bit
							// 1 reads from the previous row's deck. A direction of 8 marks a new
							// vertex to store for later cells.
							if ((reuseDirection & reuseMask) == reuseDirection)
							{
								vertexIndex = ((((reuseDirection & 2) != 0) ? previousDeck[j - (reuseDirection & 1), edgeSlot] : currentDeck[j - (reuseDirection & 1), edgeSlot]));
							}
							else
							{
								Vector3i pos0 = transitionPositions[corner0];
								Vector3i pos1 = transitionPositions[corner1];
								// Edges in slots above 7 are bisected lod times and
								// border-shifted. The others are bisected lod - 1 times, not at
								// all when lod is 1, and keep position1 equal to position0.
								int refineSteps = lod;
								if (edgeSlot > 7)
								{
									RefineEdge(refineSteps, pos0, pos1, ref density0, ref density1);
									edgeT = (density1 << 8) / (density1 - density0);
								}
								else if (refineSteps > 1)
								{
									RefineEdge(refineSteps - 1, pos0, pos1, ref density0, ref density1);
									edgeT = (density1 << 8) / (density1 - density0);
								}
								vertexIndex = (ushort)vertexCount++;
								int edgeU = 256 - edgeT;
								// Same fixed-point interpolation as in the regular cells, using
								// edgeT recomputed from the refined densities.
								buildVertices[vertexIndex].position0 = pos0 * (float)edgeT + pos1 * (float)edgeU;
								buildVertices[vertexIndex].nextIndex = 0;
								if (edgeSlot > 7)
								{
									buildVertices[vertexIndex].normal = CalcEdgeNormal(pos0, pos1, edgeT, edgeU);
									ShiftBorderVertex(lod, vertexIndex);
								}
								else
								{
									buildVertices[vertexIndex].normal = CalcEdgeNormal(pos0, pos1, edgeT, edgeU);
									buildVertices[vertexIndex].position1 = buildVertices[vertexIndex].position0;
								}
								if (reuseDirection == 8)
								{
									currentDeck[j, edgeSlot] = (ushort)vertexIndex;
								}
								transitionVertexIndices[l] = (ushort)vertexIndex;
							}
						}
						else if (edgeT == 0)
						{
							// For vertices on a sample, TransitionCornerData holds the reuse
							// direction in its high nibble and the slot in its low nibble. A
							// direction of 8 means this cell created the vertex above.
							byte cornerData = MeshTables.TransitionCornerData[corner1];
							ushort cornerReuse = (ushort)(cornerData >> 4);
							if (cornerReuse == 8)
							{
								vertexIndex = currentDeck[j, cornerData & 0xF];
							}
							else if ((cornerReuse & reuseMask) == cornerReuse)
							{
								vertexIndex = ((((cornerReuse & 2) != 0) ? previousDeck[j - (cornerReuse & 1), cornerData & 0xF] : currentDeck[j - (cornerReuse & 1), cornerData & 0xF]));
							}
							else
							{
								vertexIndex = (ushort)vertexCount++;
								buildVertices[vertexIndex].position0 = new Vector3i(transitionPositions[corner1].x << 8, transitionPositions[corner1].y << 8, transitionPositions[corner1].z << 8);
								buildVertices[vertexIndex].nextIndex = 0;
								ushort edgeSlot = (ushort)((edgeCode >> 8) & 0xF);
								if (edgeSlot > 7)
								{
									buildVertices[vertexIndex].normal = CalcNormal(transitionPositions[corner1]);
									ShiftBorderVertex(lod, vertexIndex);
								}
								else
								{
									buildVertices[vertexIndex].normal = CalcNormal(transitionPositions[corner1]);
									buildVertices[vertexIndex].position1 = buildVertices[vertexIndex].position0;
								}
								transitionVertexIndices[l] = (ushort)vertexIndex;
							}
						}
						else
						{
							byte cornerData = MeshTables.TransitionCornerData[corner0];
							ushort cornerReuse = (ushort)(cornerData >> 4);
							if (cornerReuse == 8)
							{
								vertexIndex = currentDeck[j, cornerData & 0xF];
							}
							else if ((cornerReuse & reuseMask) == cornerReuse)
							{
								vertexIndex = ((((cornerReuse & 2) != 0) ? previousDeck[j - (cornerReuse & 1), cornerData & 0xF] : currentDeck[j - (cornerReuse & 1), cornerData & 0xF]));
							}
							else
							{
								vertexIndex = (ushort)vertexCount++;
								buildVertices[vertexIndex].position0 = new Vector3i(transitionPositions[corner0].x << 8, transitionPositions[corner0].y << 8, transitionPositions[corner0].z << 8);
								buildVertices[vertexIndex].nextIndex = 0;
								ushort edgeSlot = (ushort)((edgeCode >> 8) & 0xF);
								if (edgeSlot > 7)
								{
									buildVertices[vertexIndex].normal = CalcNormal(transitionPositions[corner0]);
									ShiftBorderVertex(lod, vertexIndex);
								}
								else
								{
									buildVertices[vertexIndex].normal = CalcNormal(transitionPositions[corner0]);
									buildVertices[vertexIndex].position1 = buildVertices[vertexIndex].position0;
								}
								transitionVertexIndices[l] = (ushort)vertexIndex;
							}
						}
						// Every branch ends here, so the map holds the chosen index whether the
						// vertex was reused or created.
						transitionVertexIndices[l] = (ushort)vertexIndex;
					}
					if (material != byte.MaxValue)
					{
						int offset = 0;
						int written = 0;
						// When the class's winding bit differs from the face's value, triangles
						// keep table order. Otherwise the second and third indices swap, which
						// flips their facing.
						if (((uint)cellClass & 0x80u) != (uint)TransitionFaceWinding[face])
						{
							for (int m = 0; m < cellTriangleCount; m++)
							{
								buildTriangles[triangleCount + written].index0 = transitionVertexIndices[transitionCellData.vertexIndex[0 + offset]];
								buildTriangles[triangleCount + written].index1 = transitionVertexIndices[transitionCellData.vertexIndex[1 + offset]];
								buildTriangles[triangleCount + written].index2 = transitionVertexIndices[transitionCellData.vertexIndex[2 + offset]];
								offset += 3;
								written++;
							}
						}
						else
						{
							for (int n = 0; n < cellTriangleCount; n++)
							{
								buildTriangles[triangleCount + written].index0 = transitionVertexIndices[transitionCellData.vertexIndex[0 + offset]];
								buildTriangles[triangleCount + written].index1 = transitionVertexIndices[transitionCellData.vertexIndex[2 + offset]];
								buildTriangles[triangleCount + written].index2 = transitionVertexIndices[transitionCellData.vertexIndex[1 + offset]];
								offset += 3;
								written++;
							}
						}
						triangleCount += cellTriangleCount;
					}
				}
				// The next cell in the row has a predecessor. After each row, reuseMask becomes 2,
				// so the first cell of a row reuses only from the previous row.
				reuseMask |= 1;
				// Advances one coarse cell, two half steps, along u. u never moves along z, so
				// cellZ is set only once per row.
				cellX += stepUX * 2;
				cellY += stepUY * 2;
			}
			reuseMask = 2;
			deck ^= 1;
		}
	}
}
