using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The biomes of a generated world: the land is cut into square cells of cCellSize blocks, each with a centre set at
/// random in its middle half from the seed; a place belongs to the cell of the nearest centre, whose biome the seed
/// picks. A cell whose biome draws a city holds an HGCity around its centre. The same seed gives the same cells.
/// </summary>
public class BiomeGrid : IBiomeProvider
{
	public static BiomeGrid Instance;

	public const int cCellSize = 1024;

	// Over this many blocks from its cell's border a biome has its full intensity.
	private const float cBlendWidth = 64f;

	public PrefabDecorator PrefabDecorator;

	public WorldBiomes Biomes;

	private int seed;

	private List<Biome> biomes = new List<Biome>();

	private Dictionary<long, BiomeCell> cells = new Dictionary<long, BiomeCell>();

	private TS_PerlinNoise humidityNoise;

	private TS_PerlinNoise temperatureNoise;

	public BiomeGrid(PrefabDecorator _prefabDecorator)
	{
		this.PrefabDecorator = _prefabDecorator;
		BiomeGrid.Instance = this;
	}

	public void Init(int _seed, string _worldName, WorldBiomes _biomes, string _params1, string _params2)
	{
		this.seed = _seed;
		this.Biomes = _biomes;
		this.biomes.AddRange(_biomes.GetBiomeMap().Values);
		this.humidityNoise = new TS_PerlinNoise(_seed + 10);
		this.temperatureNoise = new TS_PerlinNoise(_seed + 11);
	}

	private System.Random cellRandom(int _gx, int _gz)
	{
		return new System.Random(this.seed ^ (_gx * 73856093) ^ (_gz * 19349663));
	}

	private Vector2 cellCenter(System.Random _random, int _gx, int _gz)
	{
		return new Vector2((_gx + 0.25f + (float)_random.NextDouble() * 0.5f) * BiomeGrid.cCellSize, (_gz + 0.25f + (float)_random.NextDouble() * 0.5f) * BiomeGrid.cCellSize);
	}

	/// <summary>
	/// The cell of grid square _gx, _gz, made on first use: its centre, biome, neighbours and hub.
	/// </summary>
	public BiomeCell GetCell(int _gx, int _gz)
	{
		long key = WorldChunkCache.MakeChunkKey(_gx, _gz);
		BiomeCell cell;
		if (this.cells.TryGetValue(key, out cell))
		{
			return cell;
		}
		cell = new BiomeCell();
		System.Random random = this.cellRandom(_gx, _gz);
		cell.Position = this.cellCenter(random, _gx, _gz);
		cell.Definition = this.biomes[random.Next(this.biomes.Count)];
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (i != 0 || j != 0)
				{
					cell.Neighbours.Add(this.cellCenter(this.cellRandom(_gx + i, _gz + j), _gx + i, _gz + j));
				}
			}
		}
		if (random.NextDouble() < cell.Definition.m_HubProb)
		{
			HGCity city = new HGCity(cell, cell.Position, random.Next());
			city.Init(new Vector2(2f, 2f), new Vector2(100f, 100f), cell.Definition.m_HubPathBlock, 10f);
			cell.Hub = city;
		}
		this.cells[key] = cell;
		return cell;
	}

	/// <summary>
	/// The cell whose centre is nearest to the place, and the next nearest.
	/// </summary>
	public BiomeCell GetCellAt(int _x, int _z, out BiomeCell _second)
	{
		int gx = Mathf.FloorToInt(_x / (float)BiomeGrid.cCellSize);
		int gz = Mathf.FloorToInt(_z / (float)BiomeGrid.cCellSize);
		Vector2 pos = new Vector2(_x, _z);
		BiomeCell nearest = null;
		_second = null;
		float nearestDist = float.MaxValue;
		float secondDist = float.MaxValue;
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				BiomeCell cell = this.GetCell(gx + i, gz + j);
				float dist = (cell.Position - pos).sqrMagnitude;
				if (dist < nearestDist)
				{
					_second = nearest;
					secondDist = nearestDist;
					nearest = cell;
					nearestDist = dist;
				}
				else if (dist < secondDist)
				{
					_second = cell;
					secondDist = dist;
				}
			}
		}
		return nearest;
	}

	public int GetSubBiomeIdxAt(Biome bd, int _x, int _y, int _z, float _intensity)
	{
		// The biomes here have no sub-biomes: always their main layers.
		return 0;
	}

	/// <summary>
	/// The biome of the place's cell; its intensity rises from 0 at the cell's border to 1 cBlendWidth inside.
	/// </summary>
	public Biome GetBiomeAt(int _x, int _z, out float _intensity)
	{
		BiomeCell second;
		BiomeCell cell = this.GetCellAt(_x, _z, out second);
		_intensity = TeraMath.clamp(cell.GetDistanceFromClosestEdge(new Vector2(_x, _z)) / BiomeGrid.cBlendWidth);
		return cell.Definition;
	}

	/// <summary>
	/// The place's biome and that of the nearest other cell, weighted half and half at the border.
	/// </summary>
	public AtmosphereBlend GetBiomeIntensityAt(int _x, int _z)
	{
		BiomeCell second;
		BiomeCell cell = this.GetCellAt(_x, _z, out second);
		float intensity = TeraMath.clamp(cell.GetDistanceFromClosestEdge(new Vector2(_x, _z)) / BiomeGrid.cBlendWidth);
		AtmosphereBlend blend = new AtmosphereBlend();
		blend.m_lastBiomeId_id0 = cell.Definition.m_Id;
		blend.m_biomeIntensity_id0 = 0.5f + intensity * 0.5f;
		blend.m_lastBiomeId_id1 = second.Definition.m_Id;
		blend.m_biomeIntensity_id1 = 1f - blend.m_biomeIntensity_id0;
		return blend;
	}

	public float GetHumidityAt(int x, int z)
	{
		return TeraMath.clamp((this.humidityNoise.fBm(x * 0.001f, 0f, z * 0.001f) + 1f) / 2f);
	}

	public float GetTemperatureAt(int x, int z)
	{
		return TeraMath.clamp((this.temperatureNoise.fBm(x * 0.001f, 0f, z * 0.001f) + 1f) / 2f);
	}
}
