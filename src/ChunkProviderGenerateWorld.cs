using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A world generated from its name as seed: a chunk saved before is read back (ChunkProviderDisc), any other is made.
/// Each column gets the biome of its BiomeGrid cell, its height and ground layers from that biome's terrain generator;
/// a cell's city (HGCity) levels the ground under its lots and paths, lays its paths and stands its lot prefabs; then
/// the biomes scatter their blocks (in clusters) and prefabs, and the level's static entity spawners come in.
/// The same seed gives the same world.
/// </summary>
public class ChunkProviderGenerateWorld : ChunkProviderDisc
{
	// The ground under a city: its blocks' pavement (lot Height 64) lies on it.
	private const int cHubGround = 63;

	private int seed;

	private string levelName;

	private BiomeGrid biomeGrid;

	private TerrainGenerator terrainGenerator = new TerrainGenerator();

	public ChunkProviderGenerateWorld(string _levelName, string _gameName)
		: base(new WorldFileHeader(), _levelName, _gameName)
	{
		this.levelName = _levelName;
		for (int i = 0; i < _levelName.Length; i++)
		{
			this.seed = this.seed * 31 + _levelName[i];
		}
	}

	public override bool Init(World _world)
	{
		base.Init(_world);
		WorldBiomes biomes = new WorldBiomes(new XmlLoader("biomes").document);
		foreach (Biome biome in biomes.GetBiomeMap().Values)
		{
			biome.m_Terrain.SetSeed(this.seed);
		}
		this.biomeGrid = new BiomeGrid(new PrefabDecorator());
		this.biomeGrid.Init(this.seed, this.levelName, biomes, null, null);
		Log.Out("Generating world '" + this.levelName + "' from seed " + this.seed);
		return true;
	}

	public override IBiomeProvider GetBiomeProvider()
	{
		return this.biomeGrid;
	}

	public override TerrainGenerator GetTerrainGenerator()
	{
		return this.terrainGenerator;
	}

	public override void GetChunk(int _x, int _z)
	{
		base.GetChunk(_x, _z);
		if (this.world.ChunkCache.GetChunkSync(_x, _z) != null)
		{
			return;
		}
		Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(true);
		chunk.X = _x;
		chunk.Z = _z;
		System.Random random = new System.Random(this.seed ^ (_x * 73856093) ^ (_z * 19349663));
		List<BiomeCell> hubCells = new List<BiomeCell>();
		bool[] inHub = new bool[256];
		Biome[] columnBiomes = new Biome[256];
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				int wx = (_x << 4) + x;
				int wz = (_z << 4) + z;
				BiomeCell second;
				BiomeCell cell = this.biomeGrid.GetCellAt(wx, wz, out second);
				float intensity;
				Biome biome = this.biomeGrid.GetBiomeAt(wx, wz, out intensity);
				int height = this.terrainGenerator.GetTerrainHeightAt(wx, wz, biome, intensity);
				sbyte topDensity = this.terrainGenerator.GetDensityAt(wx, height, wz, biome, intensity);
				BiomeCell.Path path = null;
				if (cell.Hub != null && this.hubAt(cell.Hub, new Vector2(wx, wz), out path))
				{
					height = ChunkProviderGenerateWorld.cHubGround;
					topDensity = MarchingCubes.DensityTerrain;
					inHub[x + z * 16] = true;
					if (!hubCells.Contains(cell))
					{
						hubCells.Add(cell);
					}
				}
				columnBiomes[x + z * 16] = biome;
				int offs = ChunkDensityLayer.CalcOffset(x, z);
				for (int y = 0; y <= height; y++)
				{
					chunk.SetBlockRaw(x, y, z, (y == height && path != null) ? path.Material : biome.GetLayerBlock(height - y));
					chunk.SetDensity(offs, y, (y == height) ? topDensity : MarchingCubes.DensityTerrain);
					chunk.SetStability(x, y, z, 15);
				}
				for (int y = height + 1; y < 256; y++)
				{
					chunk.SetDensity(offs, y, MarchingCubes.DensityAir);
				}
				chunk.SetBiomeIntensity(x, z, this.biomeGrid.GetBiomeIntensityAt(wx, wz));
			}
		}
		for (int i = 0; i < hubCells.Count; i++)
		{
			List<BiomeCell.Lot> lots = hubCells[i].Hub.GetLots();
			for (int j = 0; j < lots.Count; j++)
			{
				Prefab prefab = this.biomeGrid.PrefabDecorator.GetAllPrefabs()[lots[j].PrefabName];
				prefab.CopyIntoChunk(chunk, new Vector3i(Mathf.FloorToInt(lots[j].WorldLotRect.x), (int)lots[j].Height, Mathf.FloorToInt(lots[j].WorldLotRect.y)), prefab.size.x > lots[j].WorldLotRect.width);
			}
		}
		this.decorateBlocks(chunk, columnBiomes, inHub, random);
		if (hubCells.Count == 0)
		{
			this.decoratePrefabs(chunk, columnBiomes[8 + 8 * 16], random);
		}
		for (int i = 0; i < 256; i++)
		{
			int height = chunk.GetHeight(i);
			for (int y = 0; y < 256; y++)
			{
				chunk.SetLight(i & 15, y, i >> 4, (byte)((y > height) ? 15 : 0), Chunk.LIGHT_TYPE.SUN);
			}
		}
		this.entitySpawnerDecorator.DecorateChunk(this.world, chunk, random);
		chunk.NeedsRegeneration = true;
		chunk.NeedsLightCalculation = false;
		chunk.NeedsDecoration = false;
		this.world.ChunkCache.AddChunkSync(chunk);
	}

	/// <summary>
	/// Whether the place lies on a lot or path of the hub; _path is the path it lies on, if any.
	/// </summary>
	private bool hubAt(IHubGenerator _hub, Vector2 _pos, out BiomeCell.Path _path)
	{
		List<BiomeCell.Path> paths = _hub.GetPaths();
		for (int i = 0; i < paths.Count; i++)
		{
			if (paths[i].Contains(_pos))
			{
				_path = paths[i];
				return true;
			}
		}
		_path = null;
		List<BiomeCell.Lot> lots = _hub.GetLots();
		for (int i = 0; i < lots.Count; i++)
		{
			if (lots[i].WorldLotRect.Contains(_pos))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each biome block stands on the ground of a column outside a city with its chance, or with its cluster chance
	/// where the column before it in x or z has it, turned by up to its rotation.
	/// </summary>
	private void decorateBlocks(Chunk _chunk, Biome[] _columnBiomes, bool[] _inHub, System.Random _random)
	{
		int[] placed = new int[256];
		for (int i = 0; i < 256; i++)
		{
			placed[i] = -1;
			List<BiomeBlockDecoration> decos = _columnBiomes[i].m_DecoBlocks;
			int y = _chunk.GetHeight(i) + 1;
			for (int j = 0; j < decos.Count && !_inHub[i] && y < 256; j++)
			{
				bool neighbour = ((i & 15) > 0 && placed[i - 1] == j) || (i >= 16 && placed[i - 16] == j);
				if (_random.NextDouble() < (double)(neighbour ? decos[j].m_dClusterProb : decos[j].m_Prob))
				{
					BlockValue block = decos[j].m_BlockValue;
					block.rotation = (byte)_random.Next(decos[j].randomRotateMax + 1);
					_chunk.SetBlockRaw(i & 15, y, i >> 4, block);
					placed[i] = j;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each prefab of the chunk's biome stands with its chance somewhere in the chunk it fits into.
	/// </summary>
	private void decoratePrefabs(Chunk _chunk, Biome _biome, System.Random _random)
	{
		for (int i = 0; i < _biome.m_DecoPrefabs.Count; i++)
		{
			Prefab prefab;
			if (_random.NextDouble() >= _biome.m_DecoPrefabs[i].m_Prob || !this.biomeGrid.PrefabDecorator.GetAllPrefabs().TryGetValue(_biome.m_DecoPrefabs[i].m_sPrefabName, out prefab) || prefab.size.x > 16 || prefab.size.z > 16)
			{
				continue;
			}
			int x = _random.Next(17 - prefab.size.x);
			int z = _random.Next(17 - prefab.size.z);
			Vector3i pos = _chunk.GetWorldPos() + new Vector3i(x, _chunk.GetHeight(ChunkCoordinates.ToLocalIndex(x, z)) + 1, z);
			prefab.CopyIntoChunk(_chunk, pos, false);
		}
	}
}
