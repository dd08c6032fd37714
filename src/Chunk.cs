/*
 * Holds one chunk's blocks, densities, light, heights, biome blend, tile entities and decals in
 * fixed-size arrays and maps indexed by local x, z and y. Block and density layers are created
 * only on a first write that isn't air. Any read of a missing or out-of-range layer gives air, or
 * terrain density below the bottom. SetBlockRaw keeps the column heights and the decal map in step
 * with each write and marks the chunk modified, which NeedsSaving reports. save and load walk the
 * same fields in the same order, and Reset returns everything to the empty state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// 16 x 256 x 16 blocks: one ChunkCoordinates and one ChunkDensityLayer per layer (null while empty), light, heights and biome blend per column, tile and block entities.
public class Chunk : IChunk, IMemoryPoolableObject
{
	/// <summary>
	/// GetLight and SetLight use it to pick one half of the packed light byte; above the top layer
	/// SUN reads 15 and BLOCK reads 0.
	/// </summary>
	public enum LIGHT_TYPE
	{
		SUN,
		BLOCK
	}

	public const uint WORLD_HEADER_VERSION = 19u;

	public int X { get; set; }

	public int Y { get; set; }

	public int Z { get; set; }

	/// <summary>
	/// ChunkCluster.AddChunkSync sets it to the cluster's index; Reset sets it back to 0.
	/// </summary>
	public int ClrIdx;

	/// <summary>
	/// Set by OnLoadedFromCache and cleared by Reset.
	/// </summary>
	public bool NeedsRegeneration;

	/// <summary>
	/// Reset sets it to true; nothing in this class clears it.
	/// </summary>
	public bool NeedsLightCalculation;

	/// <summary>
	/// Reset sets it to true and OnDecorated clears it.
	/// </summary>
	public bool NeedsDecoration;

	/// <summary>
	/// Only block writes through SetBlockRaw and tile entity adds or removals set it; light,
	/// density and stability writes leave it alone. Reset and load clear it.
	/// </summary>
	public bool isModified;

	// The chunk's geometry as the world last meshed it, one MeshBuilder per MeshDescription slot; null before.
	public MeshBuilder[] Meshes;

	// Triangles of the chunk's meshes, all and in one mesh, and the bytes that mesh's lists take.
	public int GetTris()
	{
		// A null Meshes array gives 0 triangles.
		int tris = 0;
		for (int i = 0; this.Meshes != null && i < this.Meshes.Length; i++)
		{
			tris += this.GetTrisInMesh(i);
		}
		return tris;
	}

	public int GetTrisInMesh(int _idx)
	{
		// Each triangle takes three indices in the list, so 36 indices count as 12 triangles.
		return (this.Meshes != null) ? this.Meshes[_idx].triangles.Count / 3 : 0;
	}

	public int GetSizeOfMesh(int _idx)
	{
		if (this.Meshes == null)
		{
			return 0;
		}
		MeshBuilder mesh = this.Meshes[_idx];
		// Each list's count is multiplied by its element size: 12 bytes per vertex and normal, 16
		// per colour, 8 per uv, 4 per index. With 4 vertices, colours, uvs and normals, no second
		// uvs and 6 indices: 48 + 64 + 32 + 0 + 48 + 24 = 216 bytes.
		return mesh.Vertices.Count * 12 + mesh.Colors.Count * 16 + mesh.Uvs.Count * 8 + mesh.Uvs2.Count * 8 + mesh.Normals.Count * 12 + mesh.triangles.Count * 4;
	}

	/// <summary>
	/// IsLockedExceptUnloading reads it.
	/// </summary>
	public bool InProgressSaving;

	public bool InProgressUnloading;

	/// <summary>
	/// Indexed by y. A null entry is an empty layer, which reads as air; SetBlockRaw creates one on
	/// the first non-air write, SetStability on any write.
	/// </summary>
	private ChunkCoordinates[] layers = new ChunkCoordinates[256];

	/// <summary>
	/// Indexed by y. A null entry reads as DensityAir; SetDensity creates one only for a value
	/// other than air.
	/// </summary>
	private ChunkDensityLayer[] densities = new ChunkDensityLayer[256];

	// Sun light in the low four bits, block light in the high four, index x + z * 16 + y * 256.
	private byte[] light = new byte[65536];

	/// <summary>
	/// Per column, the highest y that SetBlockRaw has put a non-air block at; a byte covers 0 to
	/// 255.
	/// </summary>
	private byte[] heights = new byte[256];

	// The height of the terrain (what its densities make) per column, apart from the blocks built on it.
	private byte[] terrainHeights = new byte[256];

	/// <summary>
	/// Reset fills every column with AtmosphereBlend.Default.
	/// </summary>
	private AtmosphereBlend[] biomeIntensities = new AtmosphereBlend[256];

	/// <summary>
	/// Keyed by each tile entity's localChunkPos, so a second entity at the same position replaces
	/// the first.
	/// </summary>
	private Dictionary<Vector3i, TileEntity> tileEntities = new Dictionary<Vector3i, TileEntity>();

	// The blocks with a decal, which their 32 bits don't hold, index x + z * 16 + y * 256.
	private Dictionary<int, BlockValue> decals = new Dictionary<int, BlockValue>();

	/// <summary>
	/// Searched by position or transform; Reset and Cleanup clear it, and save does not write it.
	/// </summary>
	private List<EntityBlockCreationData> blockEntities = new List<EntityBlockCreationData>();

	/// <summary>
	/// GetEntitySpawners hands out this list itself, not a copy.
	/// </summary>
	private List<EntitySpawner> entitySpawners = new List<EntitySpawner>();

	public bool NeedsSaving
	{
		get { return this.isModified; }
	}

	// Saving is the only work that holds a chunk besides unloading.
	public bool IsLockedExceptUnloading
	{
		get { return this.InProgressSaving; }
	}

	// Taken back from the save queue: its mesh went with it, so it is rebuilt.
	public void OnLoadedFromCache()
	{
		this.NeedsRegeneration = true;
	}

	/// <summary>
	/// Only X and Z go into the key, packed by ChunkCluster.MakeChunkKey.
	/// </summary>
	public long Key
	{
		get { return ChunkCluster.MakeChunkKey(this.X, this.Z); }
	}

	/// <summary>
	/// The layer objects are dropped and the arrays are zeroed in place. Meshes and the in-progress
	/// flags are left as they are.
	/// </summary>
	public void Reset()
	{
		this.X = 0;
		this.Y = 0;
		this.Z = 0;
		this.ClrIdx = 0;
		for (int i = 0; i < 256; i++)
		{
			this.layers[i] = null;
			this.densities[i] = null;
		}
		System.Array.Clear(this.light, 0, this.light.Length);
		System.Array.Clear(this.heights, 0, this.heights.Length);
		System.Array.Clear(this.terrainHeights, 0, this.terrainHeights.Length);
		this.ResetBiomeIntensity(AtmosphereBlend.Default);
		this.tileEntities.Clear();
		this.decals.Clear();
		this.blockEntities.Clear();
		this.entitySpawners.Clear();
		this.NeedsRegeneration = false;
		this.NeedsLightCalculation = true;
		this.NeedsDecoration = true;
		this.isModified = false;
	}

	/// <summary>
	/// Only the tile and block entities go; blocks, light, heights and decals stay.
	/// </summary>
	public void Cleanup()
	{
		this.tileEntities.Clear();
		this.blockEntities.Clear();
	}

	public Vector3i GetWorldPos()
	{
		// The shifts multiply by 16, 256 and 16, so X = 3, Z = -2 gives (48, 0, -32).
		return new Vector3i(this.X << 4, this.Y << 8, this.Z << 4);
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		// An out-of-range or empty layer returns air before the decal map is looked at.
		if (_y < 0 || _y > 255 || this.layers[_y] == null)
		{
			return BlockValue.Air;
		}
		// Masking with 15 turns world coordinates into local ones, also for negative values: x =
		// -1 gives 15 and x = 17 gives 1.
		return this.GetBlock((_x & 15) + (_z & 15) * 16, _y);
	}

	public BlockValue GetBlock(int _offs, int _y)
	{
		if (_y < 0 || _y > 255 || this.layers[_y] == null)
		{
			return BlockValue.Air;
		}
		BlockValue bv = this.layers[_y].GetAt(_offs);
		BlockValue decal;
		// A decal entry is returned only while its raw bits still match the stored block, so an
		// entry for a since-replaced block is ignored. The count check skips the lookup when the
		// chunk has no decals.
		if (this.decals.Count > 0 && this.decals.TryGetValue(_offs + _y * 256, out decal) && decal.rawData == bv.rawData)
		{
			return decal;
		}
		return bv;
	}

	public void SetBlockRaw(int _x, int _y, int _z, BlockValue _blockValue)
	{
		// Writing air into a missing layer creates nothing, because a missing layer already reads
		// as air.
		if (this.layers[_y] == null)
		{
			if (_blockValue.rawData == 0u)
			{
				return;
			}
			this.layers[_y] = new ChunkCoordinates();
		}
		this.layers[_y].SetAt(_x, _z, _blockValue.rawData);
		int offs = ChunkCoordinates.ToLocalIndex(_x, _z);
		if (_blockValue.decal)
		{
			this.decals[offs + _y * 256] = _blockValue;
		}
		else
		{
			// A write without a decal removes any entry at this index, so an earlier decal can't
			// come back for the new block.
			this.decals.Remove(offs + _y * 256);
		}
		// Placing a non-air block above the column height raises it. Removing the block at the
		// height scans down to the next non-air block, stopping at 0. For example, with height 70
		// and the next block at 65, clearing 70 sets the height to 65. Other writes leave the
		// height as it is.
		if (_blockValue.type != 0 && _y > this.heights[offs])
		{
			this.heights[offs] = (byte)_y;
		}
		else if (_blockValue.type == 0 && _y == this.heights[offs])
		{
			int y = _y;
			while (y > 0 && this.GetBlock(offs, y).type == 0)
			{
				y--;
			}
			this.heights[offs] = (byte)y;
		}
		this.isModified = true;
	}

	// How many blocks of the layer BlockTicker ticks: those that are force enabled.
	public int GetTickRefCount(int _y)
	{
		// An empty layer counts 0.
		return (this.layers[_y] != null) ? this.layers[_y].GetSolidBlockCount() : 0;
	}

	public int GetHeight(int _offs)
	{
		return this.heights[_offs];
	}

	public byte GetHeight(int _x, int _z)
	{
		return this.heights[ChunkCoordinates.ToLocalIndex(_x, _z)];
	}

	public void SetHeight(int _x, int _z, byte _h)
	{
		this.heights[ChunkCoordinates.ToLocalIndex(_x, _z)] = _h;
	}

	public byte GetTerrainHeight(int _x, int _z)
	{
		return this.terrainHeights[ChunkCoordinates.ToLocalIndex(_x, _z)];
	}

	public void SetTerrainHeight(int _x, int _z, byte _h)
	{
		this.terrainHeights[ChunkCoordinates.ToLocalIndex(_x, _z)] = _h;
	}

	public void SetBlockRaw(int _offs, int _y, BlockValue _blockValue)
	{
		// The offset splits into x = _offs & 15 and z = _offs >> 4, so 37 gives x 5 and z 2.
		this.SetBlockRaw(_offs & 15, _y, _offs >> 4, _blockValue);
	}

	// Stability is worked out anew from here.
	public void ResetStability()
	{
		// Empty layers are skipped, not created.
		for (int y = 0; y < 256; y++)
		{
			if (this.layers[y] != null)
			{
				this.layers[y].ClearStability();
			}
		}
	}

	/// <summary>
	/// The map's colours of the chunk: the shaded colour of each column's top block, x + z * 16.
	/// </summary>
	public ushort[] GetMapColors()
	{
		ushort[] colors = new ushort[256];
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				// An all-air column has height 0, so its block at y 0 gives the colour.
				int y = this.GetHeight(x, z);
				BlockValue block = this.GetBlock(x, y, z);
				// The block's type indexes Block.BlocksById, and its shaded colour is packed into
				// 16 bits as RGB555.
				colors[x + z * 16] = GameUtils.ColorToRgb555(Block.BlocksById[block.type].GetShadedColor(block, Vector3.up, y));
			}
		}
		return colors;
	}

	public void ResetLights()
	{
		// Clears sun and block light together.
		System.Array.Clear(this.light, 0, this.light.Length);
	}

	// Full sun light above each column's height, none at or below it.
	public void RefreshSunlight()
	{
		for (int offs = 0; offs < 256; offs++)
		{
			for (int y = 0; y < 256; y++)
			{
				// Only the sun half is written, and block light is kept. A column of height 64
				// gets 15 from y 65 up and 0 from 64 down.
				this.SetLight(offs & 15, y, offs >> 4, (byte)(y > this.heights[offs] ? 15 : 0), Chunk.LIGHT_TYPE.SUN);
			}
		}
	}

	public void OnDecorated()
	{
		this.NeedsDecoration = false;
	}

	/// <summary>
	/// Out-of-range and empty layers count as uniform here, while GetSameSolidState reports false
	/// for them.
	/// </summary>
	public bool HasSameSolidState(int _y)
	{
		return _y < 0 || _y > 255 || this.layers[_y] == null || this.layers[_y].HasSameSolidState();
	}

	public bool GetSameSolidState(int _y)
	{
		return _y >= 0 && _y <= 255 && this.layers[_y] != null && this.layers[_y].GetSameSolidState();
	}

	public byte GetStability(int _x, int _y, int _z)
	{
		// An out-of-range or empty layer has stability 0.
		if (_y < 0 || _y > 255 || this.layers[_y] == null)
		{
			return 0;
		}
		return this.layers[_y].GetStabilityAt(_x & 15, _z & 15);
	}

	public void SetStability(int _x, int _y, int _z, byte _v)
	{
		if (this.layers[_y] == null)
		{
			this.layers[_y] = new ChunkCoordinates();
		}
		this.layers[_y].SetStabilityAt(_x, _z, _v);
	}

	public sbyte GetDensity(int _offs, int _y)
	{
		// Below the chunk reads as terrain; above it, or in an empty layer, reads as air.
		if (_y < 0)
		{
			return MarchingCubes.DensityTerrain;
		}
		if (_y > 255 || this.densities[_y] == null)
		{
			return MarchingCubes.DensityAir;
		}
		return this.densities[_y].Get(_offs);
	}

	public void SetDensity(int _offs, int _y, sbyte _density)
	{
		// Writing air into a missing layer allocates nothing, and a new layer starts as all air
		// before this cell is set.
		if (this.densities[_y] == null)
		{
			if (_density == MarchingCubes.DensityAir)
			{
				return;
			}
			this.densities[_y] = new ChunkDensityLayer(MarchingCubes.DensityAir);
		}
		this.densities[_y].Set(_offs, _density);
	}

	public bool HasSameDensityValue(int _y)
	{
		return _y < 0 || _y > 255 || this.densities[_y] == null || this.densities[_y].HasSameValue();
	}

	public sbyte GetSameDensityValue(int _y)
	{
		if (_y < 0)
		{
			return MarchingCubes.DensityTerrain;
		}
		if (_y > 255 || this.densities[_y] == null)
		{
			return MarchingCubes.DensityAir;
		}
		// Cell 0 stands for the layer; it equals every cell whenever HasSameDensityValue is true.
		return this.densities[_y].Get(0);
	}

	public byte GetLight(int _x, int _y, int _z, Chunk.LIGHT_TYPE _type)
	{
		if (_y > 255)
		{
			return (byte)((_type == Chunk.LIGHT_TYPE.SUN) ? 15 : 0);
		}
		if (_y < 0)
		{
			return 0;
		}
		// Index x + z·16 + y·256: (3, 10, 5) gives 3 + 80 + 2560 = 2643. Sun light is the low four
		// bits and block light the high four.
		byte v = this.light[(_x & 15) + ((_z & 15) << 4) + (_y << 8)];
		return (byte)((_type == Chunk.LIGHT_TYPE.SUN) ? (v & 15) : (v >> 4));
	}

	// The brighter of the sun and block light at the block, from 0 to 1.
	public float GetLightBrightness(int _x, int _y, int _z, ChunkManager _chunkManager)
	{
		// Sun 6 and block 12 give 12 / 15 = 0.8.
		return GameUtils.MaxInt(this.GetLight(_x, _y, _z, Chunk.LIGHT_TYPE.SUN), this.GetLight(_x, _y, _z, Chunk.LIGHT_TYPE.BLOCK)) / 15f;
	}

	public void SetLight(int _x, int _y, int _z, byte _v, Chunk.LIGHT_TYPE _type)
	{
		int idx = (_x & 15) + ((_z & 15) << 4) + (_y << 8);
		if (_type == Chunk.LIGHT_TYPE.SUN)
		{
			// Masking with 240 keeps the block half. Only the value's low four bits are stored, so
			// 18 is stored as 2.
			this.light[idx] = (byte)((this.light[idx] & 240) | (_v & 15));
		}
		else
		{
			this.light[idx] = (byte)((this.light[idx] & 15) | ((_v & 15) << 4));
		}
	}

	public void ResetBiomeIntensity(AtmosphereBlend _v)
	{
		for (int i = 0; i < this.biomeIntensities.Length; i++)
		{
			this.biomeIntensities[i] = _v;
		}
	}

	public AtmosphereBlend GetBiomeIntensity(int _x, int _z)
	{
		return this.biomeIntensities[ChunkCoordinates.ToLocalIndex(_x, _z)];
	}

	public void SetBiomeIntensity(int _x, int _z, AtmosphereBlend _v)
	{
		this.biomeIntensities[ChunkCoordinates.ToLocalIndex(_x, _z)] = _v;
	}

	/// <summary>
	/// The static entity spawners standing in this chunk.
	/// </summary>
	public List<EntitySpawner> GetEntitySpawners()
	{
		return this.entitySpawners;
	}

	public void AddTileEntity(TileEntity _te)
	{
		this.tileEntities[_te.localChunkPos] = _te;
		this.isModified = true;
	}

	// Each tile entity's work of the world's tick.
	public void UpdateTileEntities(World _world)
	{
		// The loop runs over a copy, so a tick can add or remove tile entities without breaking
		// the enumeration.
		foreach (TileEntity te in new List<TileEntity>(this.tileEntities.Values))
		{
			te.UpdateTick(_world);
		}
	}

	public TileEntity GetTileEntity(Vector3i _localPos)
	{
		TileEntity te;
		// Null when there is none at the position.
		this.tileEntities.TryGetValue(_localPos, out te);
		return te;
	}

	/// <summary>
	/// A linear scan that returns the first match.
	/// </summary>
	public TileEntity GetTileEntityForEntity(int _entityId)
	{
		foreach (TileEntity te in this.tileEntities.Values)
		{
			if (te.entityId == _entityId)
			{
				return te;
			}
		}
		return null;
	}

	public void RemoveTileEntityAt<T>(GameWorld _world, Vector3i _localPos) where T : TileEntity
	{
		TileEntity te = this.GetTileEntity(_localPos);
		// Nothing is removed if the entity there is of another type or there is none.
		if (te is T)
		{
			this.tileEntities.Remove(_localPos);
			this.isModified = true;
		}
	}

	public EntityBlockCreationData GetBlockEntity(Vector3i _blockPos)
	{
		for (int i = 0; i < this.blockEntities.Count; i++)
		{
			if (this.blockEntities[i].pos == _blockPos)
			{
				return this.blockEntities[i];
			}
		}
		return null;
	}

	public EntityBlockCreationData GetBlockEntity(Transform _transform)
	{
		for (int i = 0; i < this.blockEntities.Count; i++)
		{
			if (this.blockEntities[i].transform == _transform)
			{
				return this.blockEntities[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Layout: X and Z; for each layer, a flag and its blocks, then a flag and its densities; 65536
	/// light bytes; 256 heights; 256 terrain heights; 256 biome blends; the tile entity count, then
	/// each one's type and data; the decal count, then each decal's index, raw bits, texture index
	/// and face. load reads in this same order, and Y is not written.
	/// </summary>
	public void save(BinaryWriter _bw)
	{
		byte[] buf = new byte[1024];
		_bw.Write(this.X);
		_bw.Write(this.Z);
		for (int y = 0; y < 256; y++)
		{
			_bw.Write(this.layers[y] != null);
			if (this.layers[y] != null)
			{
				this.layers[y].Write(_bw, null, false, buf);
			}
			_bw.Write(this.densities[y] != null);
			if (this.densities[y] != null)
			{
				this.densities[y].Write(_bw);
			}
		}
		_bw.Write(this.light);
		_bw.Write(this.heights);
		_bw.Write(this.terrainHeights);
		for (int i = 0; i < this.biomeIntensities.Length; i++)
		{
			this.biomeIntensities[i].Write(_bw);
		}
		_bw.Write(this.tileEntities.Count);
		foreach (TileEntity te in this.tileEntities.Values)
		{
			_bw.Write((int)te.GetTileEntityType());
			te.write(_bw);
		}
		_bw.Write(this.decals.Count);
		foreach (KeyValuePair<int, BlockValue> decal in this.decals)
		{
			_bw.Write(decal.Key);
			_bw.Write(decal.Value.rawData);
			_bw.Write(decal.Value.decalTextureIdx);
			_bw.Write((byte)decal.Value.decalBlockFace);
		}
	}

	public void load(BinaryReader _br, uint _version)
	{
		byte[] buf = new byte[1024];
		this.X = _br.ReadInt32();
		this.Z = _br.ReadInt32();
		for (int y = 0; y < 256; y++)
		{
			this.layers[y] = null;
			if (_br.ReadBoolean())
			{
				this.layers[y] = new ChunkCoordinates();
				this.layers[y].Read(_br, null, _version, false, buf);
				this.layers[y].RecalculateCounts();
			}
			this.densities[y] = null;
			if (_br.ReadBoolean())
			{
				this.densities[y] = new ChunkDensityLayer(MarchingCubes.DensityAir);
				this.densities[y].Read(_br);
			}
		}
		// The arrays are replaced by the newly read ones.
		this.light = _br.ReadBytes(this.light.Length);
		this.heights = _br.ReadBytes(this.heights.Length);
		this.terrainHeights = _br.ReadBytes(this.terrainHeights.Length);
		for (int i = 0; i < this.biomeIntensities.Length; i++)
		{
			this.biomeIntensities[i].Read(_br);
		}
		this.tileEntities.Clear();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			// The type read first chooses which tile entity is made, and it is stored under its
			// own localChunkPos once read.
			TileEntity te = TileEntity.Instantiate((TileEntityType)_br.ReadInt32(), this);
			te.read(_br);
			this.tileEntities[te.localChunkPos] = te;
		}
		this.decals.Clear();
		count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int idx = _br.ReadInt32();
			BlockValue decal = new BlockValue(_br.ReadUInt32());
			// The flag isn't in the stream; each entry read is a decal.
			decal.decal = true;
			decal.decalTextureIdx = _br.ReadByte();
			decal.decalBlockFace = (BlockFace)_br.ReadByte();
			this.decals[idx] = decal;
		}
		// A chunk fresh from disc counts as unmodified.
		this.isModified = false;
	}
}
