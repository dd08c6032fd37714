/*
 * Builds block meshes for a box of blocks by walking each x-z column from the top down. For each
 * drawn block it asks every neighbour whether its face toward that block should be emitted, and
 * writes the quads and decorations into an array of MeshBuilder objects. The four public entry
 * points differ only in the box, the draw offset and the flags they pass to createMesh. On a
 * normal return each of them calls Finished on every builder. createMesh re-initialises the
 * injected neighbour cache for each column before any Get or GetChunk call, and the lighting and
 * corner buffers are instance fields overwritten for every block.
 */
using System;
using UnityEngine;

public class ChunkMeshGenerator : IMeshGenerator
{
	/// <summary>
	/// Neighbour block cache. Init(x, z) centres it on a column, after which Get takes block
	/// offsets from that column and GetChunk(dx, dz) is paired with the column at that offset, as
	/// in the height reads.
	/// </summary>
	protected INeighborBlockCache nBlocks;
	/// <summary>
	/// Lighting of the current block and its six face neighbours. It is rebuilt for each drawn
	/// block and handed only to RenderDecorations.
	/// </summary>
	private LightingAround lightingAround = new LightingAround((byte)0, (byte)0, (byte)0);
	/// <summary>
	/// Lighting window around the current block, repositioned for each block and enabled or
	/// disabled per call by the ambient-light flag.
	/// </summary>
	private Lighting3DArray lightingCube = new Lighting3DArray();
	/// <summary>
	/// The eight corners of the current block: BlockShapeCube.Cube shifted by the draw position.
	/// Every face quad picks four of them.
	/// </summary>
	private Vector3[] cubeVerts = new Vector3[8];
	/// <summary>
	/// Column heights. Index 0 is the current column and 1 to 4 are its x + 1, z - 1, x - 1 and z +
	/// 1 neighbours. Indexes 5 to 8 are set to zero, so they never raise the maximum.
	/// </summary>
	protected int[] heights = new int[9];

	public ChunkMeshGenerator(INeighborBlockCache _nBlocks)
	{
		nBlocks = _nBlocks;
	}

	/// <summary>
	/// Covers the whole chunk from y 1 to 255 with lighting off and the distort-only flag on.
	/// createMesh then fills cubeVerts for each block but skips lighting, faces and decorations,
	/// and the builders are still finished.
	/// </summary>
	public void GenerateMeshDistortOnly(Chunk _chunk, MeshBuilder[] _meshes)
	{
		Vector3i _start = new Vector3i(0, 1, 0);
		Vector3i _end = new Vector3i(15, 255, 15);
		createMesh(_chunk.GetWorldPos(), Vector3.zero, _start, _end, _meshes, false, true);
		for (int i = 0; i < _meshes.Length; i++)
		{
			_meshes[i].Finished();
		}
	}

	/// <summary>
	/// Meshes one 16-block vertical slice. For _yIdx 3 the range is y 48 to 63. For _yIdx 0 it is y
	/// 1 to 15, because the lower bound is raised to at least 1.
	/// </summary>
	public void GenerateMesh(Vector3i _chunkPos, int _yIdx, MeshBuilder[] _meshes)
	{
		Vector3i _start = new Vector3i(0, GameUtils.MaxInt(1, _yIdx * 16), 0);
		Vector3i _end = new Vector3i(15, _yIdx * 16 + 16 - 1, 15);
		createMesh(_chunkPos, Vector3.zero, _start, _end, _meshes, true, false);
		for (int i = 0; i < _meshes.Length; i++)
		{
			_meshes[i].Finished();
		}
	}

    /// <summary>
    /// Meshes a cube of side 2 * _radius + 1 blocks around the block at _worldPos. It splits the
    /// cube along x and z into per-chunk pieces and places vertices relative to _worldPos.
    /// </summary>
    public void GenerateMeshAround(IChunkAccess _chunkAccess, ChunkCacheNeighborChunks _nChunks, Vector3 _worldPos, int _radius, MeshBuilder[] _meshes, bool _bCalcAmbientLight)
    {
        // Lower corner of the cube in world block coordinates.
        Vector3i vector3i = World.worldToBlockPos(_worldPos) - new Vector3i(_radius, _radius, _radius);
        IChunk chunkFromWorldPos = _chunkAccess.GetChunkFromWorldPos(vector3i);
        // If this chunk is missing, the method returns before any Finished call.
        if (chunkFromWorldPos == null)
            return;
        Vector3 vector3_1 = chunkFromWorldPos.GetWorldPos().ToVector3();
        // Offset from _worldPos to the first chunk's origin. It is added to every piece so all
        // output stays relative to _worldPos.
        Vector3 vector3_2 = vector3_1 - _worldPos;
        int num1 = _radius * 2 + 1;
        int num2 = 0;
        int num3 = 0;
        int _z = 0;
        // The outer loop steps z across chunks and the inner loop steps x. num2 and num3 grow by
        // 16 per chunk crossed, so each piece keeps its place.
        while (_z < num1)
        {
            num2 = 0;
            Vector3i vector3i1 = Vector3i.zero;
            Vector3i vector3i2 = Vector3i.zero;
            int index = 0;
            while (index < num1)
            {
                Vector3i worldBlockPos = new Vector3i(vector3i.x + index, vector3i.y, vector3i.z + _z);
                chunkFromWorldPos = _chunkAccess.GetChunkFromWorldPos(worldBlockPos);
                // Any missing chunk or failed neighbour init aborts the whole method, again before
                // any builder is finished.
                if (chunkFromWorldPos == null || !_nChunks.Init(chunkFromWorldPos))
                    return;
                // Chunk origin in world blocks: x and z shift by 4 (16 blocks), y by 8 (256
                // blocks).
                Vector3i _worldPos1 = new Vector3i(chunkFromWorldPos.X << 4, chunkFromWorldPos.Y << 8, chunkFromWorldPos.Z << 4);
                vector3i1 = World.toBlock(worldBlockPos.x, worldBlockPos.y, worldBlockPos.z);
                // Each piece ends at its remaining width, clamped to the chunk edge. Example:
                // radius 2 with start local x 12 gives num1 5. The first piece spans x 12 to 15,
                // so index becomes 4, and the next chunk spans x 0 to 0. Height is clamped to 255.
                vector3i2 = new Vector3i(Math.Min(vector3i1.x + (num1 - index) - 1, 15), Math.Min(vector3i1.y + _radius * 2 + 1 - 1, (int)byte.MaxValue), Math.Min(vector3i1.z + (num1 - _z) - 1, 15));
                createMesh(_worldPos1, new Vector3(num2, 0.0f, num3) + vector3_2, vector3i1, vector3i2, _meshes, _bCalcAmbientLight, false);
                index += vector3i2.x - vector3i1.x + 1;
                num2 += 16;
            }
            // z advances by the depth of the last piece in the row. Every piece in a row has the
            // same z span, since all start at the same z.
            _z += vector3i2.z - vector3i1.z + 1;
            num3 += 16;
        }
        for (int index = 0; index < _meshes.Length; ++index)
        {
            _meshes[index].Finished();
        }
    }

    /// <summary>
    /// Passes the two positions straight to createMesh as its inclusive start and end, with a zero
    /// origin and offset and ambient light on.
    /// </summary>
    public void GenerateMeshForRange(Vector3i _worldStartPos, Vector3i _worldEndPos, MeshBuilder[] _meshes)
    {
        createMesh(Vector3i.zero, Vector3.zero, _worldStartPos, _worldEndPos, _meshes, true, false);
        for (int index = 0; index < _meshes.Length; ++index)
            _meshes[index].Finished();
    }

	/// <summary>
	/// Per-channel integer average of four samples. The shift applies to the whole sum, so 15, 15,
	/// 0 and 0 give 30 &gt;&gt; 2 = 7, rounding down.
	/// </summary>
	private Color CalcAverageLightColor(Lighting l1, Lighting l2, Lighting l3, Lighting l4, float aoFactor, byte stability, Block block)
	{
		int blockLight = l1.block + l2.block + l3.block + l4.block >> 2;
		int sun = l1.sun + l2.sun + l3.sun + l4.sun >> 2;
		return Lighting.ToColor(sun, blockLight, aoFactor, stability);
	}

	/// <summary>
	/// Takes the brightest of four samples per channel instead of averaging. It is used for the
	/// merged top quad beside liquid.
	/// </summary>
	private Color CalcMaxLightColor(Lighting l1, Lighting l2, Lighting l3, Lighting l4, float aoFactor, byte stability, Block block)
	{
		int _bl = GameUtils.MaxOfFourInt(l1.block, l2.block, l3.block, l4.block);
		int _sl = GameUtils.MaxOfFourInt(l1.sun, l2.sun, l3.sun, l4.sun);
		return Lighting.ToColor(_sl, _bl, aoFactor, stability);
	}

    /// <summary>
    /// Returns true when the block's shape is terrain. Air (type 0) returns false without reading
    /// the block table. hasFlaggedMaterial reports a liquid material independently of the return
    /// value.
    /// </summary>
    private bool IsTerrainColumnBlock(BlockValue blockValue, out bool hasFlaggedMaterial) {
        hasFlaggedMaterial = false;
        if (blockValue.type == 0)
            return false;
        Block namedBlockValue = Block.BlocksById[blockValue.type];
        if (namedBlockValue.Material.IsLiquid)
            hasFlaggedMaterial = true;
        return namedBlockValue.Shape.IsTerrain();
    }

	/// <summary>
	/// Meshes every block in the inclusive box _start to _end, one x-z column at a time. The
	/// neighbouring block's shape emits each face, using this block's cube corners. It does so only
	/// when this block's full-face bits leave that side open and the neighbour agrees through
	/// isRenderFace.
	/// </summary>
	protected virtual void createMesh(Vector3i _worldPos, Vector3 _drawPosOffset, Vector3i _start, Vector3i _end, MeshBuilder[] _meshes, bool _bCalcAmbientLight, bool _bOnlyDistortVertices)
	{
		// Centres the cache on the first column so the skip test can read the chunks around it.
		nBlocks.Init(_start.x, _start.z);

        // If everything is the same, we can skip this chunk
		if (nBlocks.GetChunk(0, 0).HasSameSolidState(_start.y))
		{
			// Skipping needs both same-state predicates true on the centre chunk and all four side
			// chunks, for every layer from one below _start.y to one above _end.y. The extra
			// layers matter because faces on the boundary layers read the blocks above and below.
			// One failing layer on any chunk forces the full pass. The skip path returns without
			// calling nBlocks.Clear.
			if (nBlocks.GetChunk(0, 0).GetSameSolidState(_start.y))
			{
				bool flag = false;
				for (int i = _start.y - 1; i <= _end.y + 1; i++)
				{
					if (!nBlocks.GetChunk(0, 0).HasSameSolidState(i) || !nBlocks.GetChunk(0, 0).GetSameSolidState(i) || !nBlocks.GetChunk(1, 0).HasSameSolidState(i) || !nBlocks.GetChunk(1, 0).GetSameSolidState(i) || !nBlocks.GetChunk(-1, 0).HasSameSolidState(i) || !nBlocks.GetChunk(-1, 0).GetSameSolidState(i) || !nBlocks.GetChunk(0, 1).HasSameSolidState(i) || !nBlocks.GetChunk(0, 1).GetSameSolidState(i) || !nBlocks.GetChunk(0, -1).HasSameSolidState(i) || !nBlocks.GetChunk(0, -1).GetSameSolidState(i))
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					return;
				}
			}
		}

		// Sets the lighting window to the caller's flag before the first block is sampled.
		lightingCube.SetEnabled(_bCalcAmbientLight);
		Vector3 v = Vector3.zero;
		Vector3i pos = Vector3i.zero;
		// Four-corner buffers reused for every face. Each renderFace call sees only what was
		// written just before it.
		Vector3[] verts = new Vector3[4];
		Color[] colors = new Color[4];
		for (int j = _start.x; j <= _end.x; j++)
		{
			for (int k = _start.z; k <= _end.z; k++)
			{
				// Re-centres the cache on this column. Every Get and GetChunk offset below is
				// relative to (j, k).
				nBlocks.Init(j, k);
				int l = _start.y;
				heights[0] = nBlocks.GetChunk(0, 0).GetHeight(ChunkCoordinates.ToLocalIndex(j, k));
				heights[1] = nBlocks.GetChunk(1, 0).GetHeight(ChunkCoordinates.ToLocalIndex(j + 1, k));
				heights[2] = nBlocks.GetChunk(0, -1).GetHeight(ChunkCoordinates.ToLocalIndex(j, k - 1));
				heights[3] = nBlocks.GetChunk(-1, 0).GetHeight(ChunkCoordinates.ToLocalIndex(j - 1, k));
				heights[4] = nBlocks.GetChunk(0, 1).GetHeight(ChunkCoordinates.ToLocalIndex(j, k + 1));
				heights[5] = 0;
				heights[6] = 0;
				heights[7] = 0;
				heights[8] = 0;
				int num = heights[0];
				for (int n = 1; n < heights.Length; n++)
				{
					if (num < heights[n])
					{
						num = heights[n];
					}
				}
				// flag2 marks that liquid has been seen at or above the current height of this
				// column. It is reset for each column and passed negated as the last argument of
				// every renderFace call.
				bool flag2 = false;
				// The scan top becomes min(_end.y, max height + 2, 254). Example: max height 60
				// with _end.y 255 gives 62, and with _end.y 15 it gives 15. The cap of 254 keeps
				// the read of the block above, at i3 + 1, at most 255.
				num++;
				int _num = GameUtils.MinInt(_end.y, num + 1);
				_num = GameUtils.MinInt(254, _num);
				// This walks upward while this column and all four neighbours hold terrain-shaped
				// blocks. It stops at the first non-terrain block, or once any of them has the
				// liquid material, which sets flag2.
				for (int i2 = _num + 1; !flag2 && i2 < 256; i2++)
				{
					bool hit;
					bool terrain = IsTerrainColumnBlock(nBlocks.Get(0, i2, 0), out hit);
					flag2 |= hit;
					if (!terrain)
						break;
					terrain = IsTerrainColumnBlock(nBlocks.Get(1, i2, 0), out hit);
					flag2 |= hit;
					if (!terrain)
						break;
					terrain = IsTerrainColumnBlock(nBlocks.Get(-1, i2, 0), out hit);
					flag2 |= hit;
					if (!terrain)
						break;
					terrain = IsTerrainColumnBlock(nBlocks.Get(0, i2, 1), out hit);
					flag2 |= hit;
					if (!terrain)
						break;
					terrain = IsTerrainColumnBlock(nBlocks.Get(0, i2, -1), out hit);
					flag2 |= hit;
					if (!terrain)
						break;
				}
				// Walking down means that once flag2 is set by a liquid block or a merged liquid
				// quad, it stays set for every lower block of the column.
				for (int i3 = _num; i3 >= l; i3--)
				{
					BlockValue blockValue = nBlocks.Get(0, i3, 0);
					Block namedBlockValue = Block.BlocksById[blockValue.type];
					// Shapes with fd0030 set that are not terrain get no faces or decorations
					// here, and they do not set flag2.
					if (namedBlockValue.Shape.fd0030 && !namedBlockValue.Shape.IsTerrain())
						continue;
					if (!flag2 && namedBlockValue.Material.IsLiquid)
						flag2 = true;
					v = _drawPosOffset + new Vector3((float)j, (float)i3, (float)k);
					pos = new Vector3i(j, i3, k);
					for (int l3 = 0; l3 < BlockShapeCube.Cube.Length; l3++)
					{
						cubeVerts[l3] = BlockShapeCube.Cube[l3] + v;
					}
					// In distort-only mode nothing beyond the corner positions is computed for the
					// block.
					if (_bOnlyDistortVertices)
					{
						continue;
					}
					// Positions the lighting window at the block. The lightingAround copy below
					// feeds only decorations.
					lightingCube.SetBlockCacheAndPosition(nBlocks, pos);
					lightingAround[LightingAround.Pos.Middle] = lightingCube[0, 0, 0];
					lightingAround[LightingAround.Pos.XMinus] = lightingCube[-1, 0, 0];
					lightingAround[LightingAround.Pos.XPlus] = lightingCube[1, 0, 0];
					lightingAround[LightingAround.Pos.ZMinus] = lightingCube[0, 0, -1];
					lightingAround[LightingAround.Pos.ZPlus] = lightingCube[0, 0, 1];
					// At y 0 no block lies below, so Lighting.one is used instead of reading the
					// window.
					lightingAround[LightingAround.Pos.YMinus] = ((i3 > 0) ? lightingCube[0, -1, 0] : Lighting.one);
					lightingAround[LightingAround.Pos.YPlus] = lightingCube[0, 1, 0];
					// Bits of faces this block covers fully: 8 for z - 1, 4 for z + 1, 16 for x -
					// 1, 32 for x + 1, 1 for above and 2 for below. A set bit means that
					// neighbour's face is not considered at all.
					int i4 = namedBlockValue.Shape.getFacesDrawnFullBitfield(blockValue);
					// This flag makes sure at most one merged top face is emitted per block, even
					// when several side neighbours have the liquid material.
					bool flag3 = false;
					if ((i4 & 8) == 0)
					{
						BlockValue blockValue2 = nBlocks.Get(0, i3, -1);
						Block namedBlockValue2 = Block.BlocksById[blockValue2.type];
						if (namedBlockValue2.Shape.isRenderFace(blockValue2, BlockFace.North, blockValue))
						{
							// A neighbour that emits block light draws its face plain white,
							// ignoring the averaged lighting.
							bool flag4 = Block.BlocksById[blockValue2.type].GetBlockLight(blockValue2) > 0;
							float _aoFactor = (!flag4) ? MeshBuilder.cLightFactorNorth : MeshBuilder.cLightFactorTop;
							// Stability of the neighbour, read from GetChunk(0, -1) at the wrapped
							// coordinate of k - 1, the same pairing used for the heights. ToColor
							// receives it as its stability argument.
							byte _lSun = nBlocks.GetChunk(0, -1).GetStability(j, i3, World.toBlockXZ(k - 1));
							BlockFace _face = BlockFace.North;
							// A side neighbour with the liquid material next to a terrain block is
							// drawn as a single top quad over this block instead of a side face.
							if (namedBlockValue2.Material.IsLiquid && namedBlockValue.Shape.IsTerrain())
							{
								if (!flag3)
								{
									flag3 = true;
									verts[0] = cubeVerts[1];
									verts[1] = cubeVerts[2];
									verts[2] = cubeVerts[6];
									verts[3] = cubeVerts[5];
									_face = BlockFace.Top;
									// One colour for all four corners: the brightest of the four
									// samples one layer up around the block.
									colors[0] = ((!flag4) ? CalcMaxLightColor(lightingCube[1, 1, 0], lightingCube[-1, 1, 0], lightingCube[0, 1, 1], lightingCube[0, 1, -1], MeshBuilder.cLightFactorTop, _lSun, namedBlockValue2) : Color.white);
									colors[1] = colors[0];
									colors[2] = colors[0];
									colors[3] = colors[0];
									namedBlockValue2.Shape.renderFace(blockValue2, v, _face, verts, colors, _meshes, !flag2);
								}
								// This is set even when an earlier side already emitted the quad,
								// and only after the renderFace call. So just later faces and
								// lower blocks see it.
								flag2 = true;
							}
							else
							{
								verts[0] = cubeVerts[3];
								verts[1] = cubeVerts[0];
								verts[2] = cubeVerts[1];
								verts[3] = cubeVerts[2];
								// Each corner averages the block's own sample with three samples
								// that share that corner in the face's plane.
								colors[0] = ((!flag4) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[1, 0, 0], lightingCube[1, -1, 0], lightingCube[0, -1, 0], _aoFactor, _lSun, namedBlockValue2) : Color.white);
								colors[1] = ((!flag4) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[-1, 0, 0], lightingCube[0, -1, 0], lightingCube[-1, -1, 0], _aoFactor, _lSun, namedBlockValue2) : Color.white);
								colors[2] = ((!flag4) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[-1, 1, 0], lightingCube[0, 1, 0], lightingCube[-1, 0, 0], _aoFactor, _lSun, namedBlockValue2) : Color.white);
								colors[3] = ((!flag4) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 1, 0], lightingCube[1, 1, 0], lightingCube[1, 0, 0], _aoFactor, _lSun, namedBlockValue2) : Color.white);
								namedBlockValue2.Shape.renderFace(blockValue2, v, _face, verts, colors, _meshes, !flag2);
							}
						}
					}
					if ((i4 & 4) == 0)
					{
						BlockValue blockValue3 = nBlocks.Get(0, i3, 1);
						Block namedBlockValue3 = Block.BlocksById[blockValue3.type];
						if (namedBlockValue3.Shape.isRenderFace(blockValue3, BlockFace.South, blockValue))
						{
							bool flag5 = Block.BlocksById[blockValue3.type].GetBlockLight(blockValue3) > 0;
							float _aoFactor2 = (!flag5) ? MeshBuilder.cLightFactorSouth : MeshBuilder.cLightFactorTop;
							byte _lSun2 = nBlocks.GetChunk(0, 1).GetStability(j, i3, World.toBlockXZ(k + 1));
							BlockFace _face2 = BlockFace.South;
							if (namedBlockValue3.Material.IsLiquid && namedBlockValue.Shape.IsTerrain())
							{
								if (!flag3)
								{
									flag3 = true;
									verts[0] = cubeVerts[1];
									verts[1] = cubeVerts[2];
									verts[2] = cubeVerts[6];
									verts[3] = cubeVerts[5];
									_face2 = BlockFace.Top;
									colors[0] = ((!flag5) ? CalcMaxLightColor(lightingCube[1, 1, 0], lightingCube[-1, 1, 0], lightingCube[0, 1, 1], lightingCube[0, 1, -1], MeshBuilder.cLightFactorTop, _lSun2, namedBlockValue3) : Color.white);
									colors[1] = colors[0];
									colors[2] = colors[0];
									colors[3] = colors[0];
									namedBlockValue3.Shape.renderFace(blockValue3, v, _face2, verts, colors, _meshes, !flag2);
								}
								flag2 = true;
							}
							else
							{
								// Same scheme as the z - 1 face, using the south light factor and
								// the corners on the opposite side.
								verts[0] = cubeVerts[4];
								verts[1] = cubeVerts[7];
								verts[2] = cubeVerts[6];
								verts[3] = cubeVerts[5];
								colors[0] = ((!flag5) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[-1, 0, 0], lightingCube[0, -1, 0], lightingCube[-1, -1, 0], _aoFactor2, _lSun2, namedBlockValue3) : Color.white);
								colors[1] = ((!flag5) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[1, 0, 0], lightingCube[1, -1, 0], lightingCube[0, -1, 0], _aoFactor2, _lSun2, namedBlockValue3) : Color.white);
								colors[2] = ((!flag5) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 1, 0], lightingCube[1, 1, 0], lightingCube[1, 0, 0], _aoFactor2, _lSun2, namedBlockValue3) : Color.white);
								colors[3] = ((!flag5) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[-1, 1, 0], lightingCube[0, 1, 0], lightingCube[-1, 0, 0], _aoFactor2, _lSun2, namedBlockValue3) : Color.white);
								namedBlockValue3.Shape.renderFace(blockValue3, v, _face2, verts, colors, _meshes, !flag2);
							}
						}
					}
					if ((i4 & 16) == 0)
					{
						BlockValue blockValue4 = nBlocks.Get(-1, i3, 0);
						Block namedBlockValue4 = Block.BlocksById[blockValue4.type];
						if (namedBlockValue4.Shape.isRenderFace(blockValue4, BlockFace.East, blockValue))
						{
							bool flag6 = Block.BlocksById[blockValue4.type].GetBlockLight(blockValue4) > 0;
							float _aoFactor3 = (!flag6) ? MeshBuilder.cLightFactorEast : MeshBuilder.cLightFactorTop;
							// The x - 1 neighbour's East face is the one touching this block. Its
							// corners average samples in the y-z plane.
							byte _lSun3 = nBlocks.GetChunk(-1, 0).GetStability(World.toBlockXZ(j - 1), i3, k);
							BlockFace _face3 = BlockFace.East;
							if (namedBlockValue4.Material.IsLiquid && namedBlockValue.Shape.IsTerrain())
							{
								if (!flag3)
								{
									flag3 = true;
									verts[0] = cubeVerts[1];
									verts[1] = cubeVerts[2];
									verts[2] = cubeVerts[6];
									verts[3] = cubeVerts[5];
									_face3 = BlockFace.Top;
									colors[0] = ((!flag6) ? CalcMaxLightColor(lightingCube[1, 1, 0], lightingCube[-1, 1, 0], lightingCube[0, 1, 1], lightingCube[0, 1, -1], MeshBuilder.cLightFactorTop, _lSun3, namedBlockValue4) : Color.white);
									colors[1] = colors[0];
									colors[2] = colors[0];
									colors[3] = colors[0];
									namedBlockValue4.Shape.renderFace(blockValue4, v, _face3, verts, colors, _meshes, !flag2);
								}
								flag2 = true;
							}
							else
							{
								verts[0] = cubeVerts[0];
								verts[1] = cubeVerts[4];
								verts[2] = cubeVerts[5];
								verts[3] = cubeVerts[1];
								colors[0] = ((!flag6) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 0, -1], lightingCube[0, -1, 0], lightingCube[0, -1, -1], _aoFactor3, _lSun3, namedBlockValue4) : Color.white);
								colors[1] = ((!flag6) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 0, 1], lightingCube[0, -1, 0], lightingCube[0, -1, 1], _aoFactor3, _lSun3, namedBlockValue4) : Color.white);
								colors[2] = ((!flag6) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 1, 0], lightingCube[0, 1, 1], lightingCube[0, 0, 1], _aoFactor3, _lSun3, namedBlockValue4) : Color.white);
								colors[3] = ((!flag6) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 1, 0], lightingCube[0, 1, -1], lightingCube[0, 0, -1], _aoFactor3, _lSun3, namedBlockValue4) : Color.white);
								namedBlockValue4.Shape.renderFace(blockValue4, v, _face3, verts, colors, _meshes, !flag2);
							}
						}
					}
					if ((i4 & 32) == 0)
					{
						BlockValue blockValue5 = nBlocks.Get(1, i3, 0);
						Block namedBlockValue5 = Block.BlocksById[blockValue5.type];
						if (namedBlockValue5.Shape.isRenderFace(blockValue5, BlockFace.West, blockValue))
						{
							bool flag7 = Block.BlocksById[blockValue5.type].GetBlockLight(blockValue5) > 0;
							float _aoFactor4 = (!flag7) ? MeshBuilder.cLightFactorWest : MeshBuilder.cLightFactorTop;
							// Mirror of the x - 1 case for the x + 1 neighbour and its West face.
							byte _lSun4 = nBlocks.GetChunk(1, 0).GetStability(World.toBlockXZ(j + 1), i3, k);
							BlockFace _face4 = BlockFace.West;
							if (namedBlockValue5.Material.IsLiquid && namedBlockValue.Shape.IsTerrain())
							{
								if (!flag3)
								{
									flag3 = true;
									verts[0] = cubeVerts[1];
									verts[1] = cubeVerts[2];
									verts[2] = cubeVerts[6];
									verts[3] = cubeVerts[5];
									_face4 = BlockFace.Top;
									colors[0] = ((!flag7) ? CalcMaxLightColor(lightingCube[1, 1, 0], lightingCube[-1, 1, 0], lightingCube[0, 1, 1], lightingCube[0, 1, -1], MeshBuilder.cLightFactorTop, _lSun4, namedBlockValue5) : Color.white);
									colors[1] = colors[0];
									colors[2] = colors[0];
									colors[3] = colors[0];
									namedBlockValue5.Shape.renderFace(blockValue5, v, _face4, verts, colors, _meshes, !flag2);
								}
								flag2 = true;
							}
							else
							{
								verts[0] = cubeVerts[7];
								verts[1] = cubeVerts[3];
								verts[2] = cubeVerts[2];
								verts[3] = cubeVerts[6];
								colors[0] = ((!flag7) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 0, 1], lightingCube[0, -1, 0], lightingCube[0, -1, 1], _aoFactor4, _lSun4, namedBlockValue5) : Color.white);
								colors[1] = ((!flag7) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 0, -1], lightingCube[0, -1, 0], lightingCube[0, -1, -1], _aoFactor4, _lSun4, namedBlockValue5) : Color.white);
								colors[2] = ((!flag7) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 1, 0], lightingCube[0, 1, -1], lightingCube[0, 0, -1], _aoFactor4, _lSun4, namedBlockValue5) : Color.white);
								colors[3] = ((!flag7) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 1, 0], lightingCube[0, 1, 1], lightingCube[0, 0, 1], _aoFactor4, _lSun4, namedBlockValue5) : Color.white);
								namedBlockValue5.Shape.renderFace(blockValue5, v, _face4, verts, colors, _meshes, !flag2);
							}
						}
					}
					if ((i4 & 1) == 0)
					{
						// The block above renders its Bottom face over this block's top corners.
						// Stability is read one block up in the centre chunk, while corner samples
						// come from the block's own layer.
						BlockValue blockValue6 = nBlocks.Get(0, i3 + 1, 0);
						Block namedBlockValue6 = Block.BlocksById[blockValue6.type];
						if (namedBlockValue6.Shape.isRenderFace(blockValue6, BlockFace.Bottom, blockValue))
						{
							bool flag8 = Block.BlocksById[blockValue6.type].GetBlockLight(blockValue6) > 0;
							float _aoFactor5 = (!flag8) ? MeshBuilder.cLightFactorBottom : MeshBuilder.cLightFactorTop;
							byte _lSun5 = nBlocks.GetChunk(0, 0).GetStability(j, i3 + 1, k);
							verts[0] = cubeVerts[2];
							verts[1] = cubeVerts[1];
							verts[2] = cubeVerts[5];
							verts[3] = cubeVerts[6];
							colors[0] = ((!flag8) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[1, 0, 0], lightingCube[0, 0, -1], lightingCube[1, 0, -1], _aoFactor5, _lSun5, namedBlockValue6) : Color.white);
							colors[1] = ((!flag8) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 0, -1], lightingCube[-1, 0, 0], lightingCube[-1, 0, -1], _aoFactor5, _lSun5, namedBlockValue6) : Color.white);
							colors[2] = ((!flag8) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[-1, 0, 0], lightingCube[0, 0, 1], lightingCube[-1, 0, 1], _aoFactor5, _lSun5, namedBlockValue6) : Color.white);
							colors[3] = ((!flag8) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[1, 0, 0], lightingCube[0, 0, 1], lightingCube[1, 0, 1], _aoFactor5, _lSun5, namedBlockValue6) : Color.white);
							namedBlockValue6.Shape.renderFace(blockValue6, v, BlockFace.Bottom, verts, colors, _meshes, !flag2);
						}
					}
					// Both the below-neighbour face and decorations need a block under this one,
					// so a block at y 0 gets neither.
					if (i3 > 0)
					{
						BlockValue blockValue7 = nBlocks.Get(0, i3 - 1, 0);
						Block namedBlockValue7 = Block.BlocksById[blockValue7.type];
						if ((i4 & 2) == 0 && i3 > 0 && namedBlockValue7.Shape.isRenderFace(blockValue7, BlockFace.Top, blockValue))
						{
							bool flag9 = Block.BlocksById[blockValue7.type].GetBlockLight(blockValue7) > 0;
							float _aoFactor6 = (!flag9) ? MeshBuilder.cLightFactorTop : MeshBuilder.cLightFactorTop;
							byte _lSun6 = nBlocks.GetChunk(0, 0).GetStability(j, i3 - 1, k);
							verts[0] = cubeVerts[0];
							verts[1] = cubeVerts[3];
							verts[2] = cubeVerts[7];
							verts[3] = cubeVerts[4];
							colors[0] = ((!flag9) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[0, 0, -1], lightingCube[-1, 0, 0], lightingCube[-1, 0, -1], _aoFactor6, _lSun6, namedBlockValue7) : Color.white);
							colors[1] = ((!flag9) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[1, 0, 0], lightingCube[0, 0, -1], lightingCube[1, 0, -1], _aoFactor6, _lSun6, namedBlockValue7) : Color.white);
							colors[2] = ((!flag9) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[1, 0, 0], lightingCube[0, 0, 1], lightingCube[1, 0, 1], _aoFactor6, _lSun6, namedBlockValue7) : Color.white);
							colors[3] = ((!flag9) ? CalcAverageLightColor(lightingCube[0, 0, 0], lightingCube[-1, 0, 0], lightingCube[0, 0, 1], lightingCube[-1, 0, 1], _aoFactor6, _lSun6, namedBlockValue7) : Color.white);
							namedBlockValue7.Shape.renderFace(blockValue7, v, BlockFace.Top, verts, colors, _meshes, !flag2);
						}
						// Decorations receive the full neighbour lighting and the unshifted cube
						// corners.
						if (namedBlockValue.Shape.IsRenderDecoration())
						{
							float num2 = 0f;
							// Terrain decorations on terrain are shifted vertically by the offset
							// MarchingCubes derives from the densities of this cell and the one
							// below. Only v moves.
							if (namedBlockValue.IsTerrainDecoration && namedBlockValue7.Shape.IsTerrain())
							{
								int _localOffset = ChunkDensityLayer.CalcOffset(j, k);
								sbyte density = nBlocks.GetChunk(0, 0).GetDensity(_localOffset, i3);
								sbyte density2 = nBlocks.GetChunk(0, 0).GetDensity(_localOffset, i3 - 1);
								num2 = MarchingCubes.GetDecorationOffsetY(density, density2);
							}
							namedBlockValue.RenderDecorations(blockValue, v + new Vector3(0f, num2, 0f), cubeVerts, lightingAround, _meshes);
						}
					}
				}
			}
		}
		// Releases the cache after a full pass.
		nBlocks.Clear();
	}
}
