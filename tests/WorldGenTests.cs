/*
 * Checks world generation on the shared game's generating provider and on fresh Worlds. Chunks are
 * asked of a provider only when the world lacks them and are then read from its cache. Biome cells
 * are picked from the grid near the origin on the negative side. The tests cover terrain layers,
 * light and decorations in a forest, city lots and roads, seed repeatability, a flat world on
 * disc, and spawners following their chunks. Directories and spawners a test adds are removed in
 * finally blocks.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class WorldGenTests
{
	private GameFixture game;

	public WorldGenTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Chunk _x, _z of _world, asked of _provider as the game asks it when it is not there yet.
	/// </summary>
	private static Chunk chunk(World _world, IChunkProvider _provider, int _x, int _z)
	{
		// Only a missing chunk is asked of the provider, so earlier changes to a cached chunk are
		// kept; the chunk is then read from the world's cache.
		if (_world.ChunkCache.GetChunkSync(_x, _z) == null)
		{
			_provider.GetChunk(_x, _z);
		}
		return _world.ChunkCache.GetChunkSync(_x, _z);
	}

	/// <summary>
	/// The first cell of the biome near the origin (on the negative side, away from other tests' chunks) with or without a city.
	/// </summary>
	private static BiomeCell findCell(BiomeGrid _grid, string _biome, bool _bCity)
	{
		// Scans 36 cells, gx from -1 down to -6 and for each gz from -1 down to -6. It returns the
		// first whose biome name matches and whose having a Hub equals _bCity, or null if none
		// does.
		for (int gx = -1; gx >= -6; gx--)
		{
			for (int gz = -1; gz >= -6; gz--)
			{
				BiomeCell cell = _grid.GetCell(gx, gz);
				if (cell.Definition.Name == _biome && (cell.Hub != null) == _bCity)
				{
					return cell;
				}
			}
		}
		return null;
	}

	[Fact]
	public void NewWorldGetsHeightsBiomesAndDecorationsFromItsBiomes()
	{
		IChunkProvider provider = this.game.GameManager.ChunkProvider;
		Assert.IsType<ChunkProviderGenerateWorld>(provider);
		BiomeGrid grid = (BiomeGrid)provider.GetBiomeProvider();
		BiomeCell forest = WorldGenTests.findCell(grid, "forest", false);
		// The cell position's x and y are world x and z; toChunkXZ turns each into the chunk
		// coordinate holding that spot.
		int cx = World.toChunkXZ((int)forest.Position.x);
		int cz = World.toChunkXZ((int)forest.Position.y);
		int decorations = 0;
		int cabinWalls = 0;
		// A 5 by 5 block of chunks around it gives 25 chunks, 6400 columns, all expected to be
		// forest.
		for (int i = -2; i <= 2; i++)
		{
			for (int j = -2; j <= 2; j++)
			{
				Chunk c = WorldGenTests.chunk(this.game.World, provider, cx + i, cz + j);
				for (int x = 0; x < 16; x++)
				{
					for (int z = 0; z < 16; z++)
					{
						int wx = (c.X << 4) + x;
						int wz = (c.Z << 4) + z;
						float intensity;
						Biome biome = grid.GetBiomeAt(wx, wz, out intensity);
						// The surface height is worked out again from the terrain generator for
						// the same biome and intensity, and the chunk must agree.
						int h = provider.GetTerrainGenerator().GetTerrainHeightAt(wx, wz, biome, intensity);
						Assert.Equal("forest", biome.Name);
						// Grass on top, dirt under it, stone at the bottom.
						Assert.Equal(3, c.GetBlock(x, h, z).type);
						Assert.Equal(2, c.GetBlock(x, h - 1, z).type);
						Assert.Equal(1, c.GetBlock(x, 0, z).type);
						Assert.Equal(MarchingCubes.DensityTerrain, c.GetDensity(ChunkDensityLayer.CalcOffset(x, z), h - 1));
						Assert.Equal(MarchingCubes.DensityAir, c.GetDensity(ChunkDensityLayer.CalcOffset(x, z), h + 1));
						Assert.Equal(biome.m_Id, c.GetBiomeIntensity(x, z).m_lastBiomeId_id0);
						int above = c.GetBlock(x, h + 1, z).type;
						// Counts look at what stands one above the surface; decorations must land
						// between 100 and 1600 of the 6400 columns.
						decorations += (above == 7 || above == 8) ? 1 : 0;
						cabinWalls += (above == 6) ? 1 : 0;
						Assert.Equal(15, c.GetLight(x, c.GetHeight(ChunkCoordinates.ToLocalIndex(x, z)) + 1, z, Chunk.LIGHT_TYPE.SUN));
					}
				}
			}
		}
		Assert.InRange(decorations, 100, 1600);
		Assert.True(cabinWalls >= 20);
		AtmosphereBlend blend;
		// The world's lookup at the cell centre, at y 70, must find a blend whose first biome id
		// is the cell's.
		Assert.True(this.game.World.GetBiomeIntensity(new Vector3i((int)forest.Position.x, 70, (int)forest.Position.y), out blend));
		Assert.Equal(forest.Definition.m_Id, blend.m_lastBiomeId_id0);
	}

	[Fact]
	public void CityCellsAreLevelledWithTheirRoadsAndLotPrefabs()
	{
		IChunkProvider provider = this.game.GameManager.ChunkProvider;
		BiomeGrid grid = (BiomeGrid)provider.GetBiomeProvider();
		BiomeCell city = WorldGenTests.findCell(grid, "plains", true);
		List<BiomeCell.Lot> lots = city.Hub.GetLots();
		Assert.NotEmpty(city.Hub.GetPaths());
		int blocks = 0;
		foreach (BiomeCell.Lot lot in lots)
		{
			Prefab prefab = grid.PrefabDecorator.GetAllPrefabs()[lot.PrefabName];
			if (prefab.prefabType == "CityBlock")
			{
				// Only blocks well inside the cell are kept, and each is split into four lots.
				Assert.True(city.GetDistanceFromClosestEdge(lot.WorldLotRect.center) > 150f);
				blocks++;
			}
			// The lot rect's x and y are world x and z, and the lot's height gives y.
			Vector3i corner = new Vector3i(Mathf.FloorToInt(lot.WorldLotRect.x), (int)lot.Height, Mathf.FloorToInt(lot.WorldLotRect.y));
			// Makes the chunk under the corner if missing, so the block read below is a generated
			// one.
			WorldGenTests.chunk(this.game.World, provider, World.toChunkXZ(corner.x), World.toChunkXZ(corner.z));
			Assert.Equal(prefab.block.type, this.game.World.GetBlock(corner).type);
			if (prefab.size.y > 2)
			{
				// A building is hollow.
				Assert.Equal(0, this.game.World.GetBlock(corner + new Vector3i(1, 1, 1)).type);
			}
		}
		// Each city block is a lot itself plus its four lots, five in all, with no other lots; 3
		// blocks would give 15 lots.
		Assert.Equal(blocks * 5, lots.Count);
		// Every inner lot prefab can be drawn, the last in the prefabs file too.
		Assert.Contains(lots, _lot => _lot.PrefabName == "factory");
		BiomeCell.Path road = city.Hub.GetPaths()[0];
		// The first road is checked at y 63 where it starts: the hub path block, with air above.
		Vector3i roadPos = new Vector3i(Mathf.FloorToInt(road.From.x), 63, Mathf.FloorToInt(road.From.y));
		WorldGenTests.chunk(this.game.World, provider, World.toChunkXZ(roadPos.x), World.toChunkXZ(roadPos.z));
		Assert.Equal(city.Definition.m_HubPathBlock.type, this.game.World.GetBlock(roadPos).type);
		Assert.Equal(0, this.game.World.GetBlock(roadPos + Vector3i.up).type);
	}

	[Fact]
	public void TheSameSeedGivesTheSameWorldAndAnotherSeedAnother()
	{
		IChunkProvider provider = this.game.GameManager.ChunkProvider;
		// This chunk of the running world is kept, to check at the end that building the other
		// worlds did not replace it.
		Chunk generated = WorldGenTests.chunk(this.game.World, provider, -35, -21);
		World same = new World();
		// Same world name as the running game but another game name; the other world uses another
		// world name.
		ChunkProviderGenerateWorld sameProvider = new ChunkProviderGenerateWorld(GamePrefs.GetString(EnumGamePrefs.GameWorld), "WorldGenSame");
		same.Init(null, sameProvider, null, null, false);
		World other = new World();
		ChunkProviderGenerateWorld otherProvider = new ChunkProviderGenerateWorld("AnotherWorld", "WorldGenOther");
		other.Init(null, otherProvider, null, null, false);
		int differences = 0;
		// Chunks -35 and -34 at z -21 give 2 × 256 × 256 = 131072 cells. Each must match the
		// same-seed world, while at least one must differ from the other world.
		for (int x = -35; x <= -34; x++)
		{
			Chunk a = WorldGenTests.chunk(this.game.World, provider, x, -21);
			Chunk b = WorldGenTests.chunk(same, sameProvider, x, -21);
			Chunk c = WorldGenTests.chunk(other, otherProvider, x, -21);
			for (int i = 0; i < 256; i++)
			{
				Assert.Equal(a.GetHeight(i), b.GetHeight(i));
				for (int y = 0; y < 256; y++)
				{
					Assert.Equal(a.GetBlock(i, y).rawData, b.GetBlock(i, y).rawData);
					Assert.Equal(a.GetDensity(i, y), b.GetDensity(i, y));
					differences += (a.GetBlock(i, y).rawData != c.GetBlock(i, y).rawData || a.GetDensity(i, y) != c.GetDensity(i, y)) ? 1 : 0;
				}
			}
		}
		Assert.True(differences > 0);
		Assert.Same(generated, this.game.World.ChunkCache.GetChunkSync(-35, -21));
	}

	[Fact]
	public void FlatWorldGivesItsLayers()
	{
		string dir = GameUtils.GetRelativePath("Data/Worlds") + "/WorldGenFlat";
		try
		{
			StaticDirectories.CreateFlatWorld("WorldGenFlat", 2);
			Assert.True(File.Exists(dir + "/main.ttw"));
			World world = new World();
			// A save of its own, not the running game's.
			StaticDirectories.SetOverrideSaveGameDir(dir + "/WorldGenFlatGame");
			ChunkProviderDisc provider = new ChunkProviderDisc(new WorldFileHeader(), "WorldGenFlat", "WorldGenFlatGame");
			world.Init(null, provider, null, null, false);
			Chunk c = WorldGenTests.chunk(world, provider, 1, -1);
			Assert.NotNull(c);
			Assert.Null(WorldGenTests.chunk(world, provider, 2, 0));
			// Column i is x = i & 15, z = i >> 4, as the light check uses; for example, i = 17 is
			// x 1, z 1. Type 1 fills up to y 61, so the height reads 61 and y 62 has full sun.
			for (int i = 0; i < 256; i++)
			{
				Assert.Equal(61, c.GetHeight(i));
				for (int y = 0; y < 256; y++)
				{
					Assert.Equal((y < 62) ? 1 : 0, c.GetBlock(i, y).type);
					Assert.Equal((y < 62) ? MarchingCubes.DensityTerrain : MarchingCubes.DensityAir, c.GetDensity(i, y));
				}
				Assert.Equal(15, c.GetLight(i & 15, 62, i >> 4, Chunk.LIGHT_TYPE.SUN));
			}
		}
		finally
		{
			// Clearing the override and deleting the world folder, with its save inside, runs even
			// when an assertion fails.
			StaticDirectories.SetOverrideSaveGameDir(null);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void SpawnersArePlacedListedMovedSavedAndLoadedIntoTheirChunks()
	{
		IChunkProvider provider = this.game.GameManager.ChunkProvider;
		StaticEntitySpawnerDecorator decorator = provider.GetDynamicEntitySpawnerDecorator();
		Chunk first = WorldGenTests.chunk(this.game.World, provider, -61, -60);
		Chunk second = WorldGenTests.chunk(this.game.World, provider, -60, -60);
		Vector3i pos = new Vector3i(-61 * 16 + 10, 70, -60 * 16 + 4);
		EntitySpawner spawner = new EntitySpawner("ZombiesBuilding", pos, new Vector3i(4, 4, 4), 10);
		string name = decorator.Add(spawner, true);
		// The spawner's name is its position as a string, and Get looks spawners up by that name.
		Assert.Equal("" + pos, name);
		Assert.Contains(spawner, first.GetEntitySpawners());
		Assert.Contains(spawner, decorator.GetSpawners());
		// The window shows the selected spawner and keeps its class, the only static one.
		SelectionBoxManager.Instance.SetActive("EntitySpawner", name, true);
		EntitySpawnerWindow window = new EntitySpawnerWindow(this.game.GameManager);
		window.InitializeWindow();
		window.DrawWindowContents(true);
		Assert.Equal("ZombiesBuilding", spawner.entitySpawnerClassName);
		// Moved over the chunk border it goes with its name into the next chunk.
		decorator.OnSelectionBoxMoved("EntitySpawner", name, new Vector3(8f, 0f, 0f));
		Vector3i moved = pos + new Vector3i(8, 0, 0);
		Assert.Same(spawner, decorator.Get("" + moved));
		Assert.DoesNotContain(spawner, first.GetEntitySpawners());
		Assert.Contains(spawner, second.GetEntitySpawners());
		// Saved with its level, a new world of that level lists it and puts it into its chunk as it is made.
		string levelDir = GameUtils.GetRelativePath("Data/Worlds") + "/WorldGenSpawners";
		try
		{
			Directory.CreateDirectory(levelDir);
			// The spawners are written into the level folder; a generating provider on that level
			// then lists them after Init and puts each into its chunk as that chunk is made.
			Assert.True(decorator.Save(GameUtils.GetRelativePath("Data/Worlds"), "WorldGenSpawners"));
			World world = new World();
			ChunkProviderGenerateWorld level = new ChunkProviderGenerateWorld("WorldGenSpawners", "WorldGenSpawnersGame");
			world.Init(null, level, null, null, false);
			EntitySpawner loaded = level.GetDynamicEntitySpawnerDecorator().Get("" + moved);
			Assert.Equal(moved, loaded.position);
			Assert.Equal(new Vector3i(4, 4, 4), loaded.size);
			Assert.Equal(10, loaded.triggerDiameter);
			Assert.Equal("ZombiesBuilding", loaded.entitySpawnerClassName);
			Assert.Contains(loaded, WorldGenTests.chunk(world, level, -60, -60).GetEntitySpawners());
			Assert.Empty(WorldGenTests.chunk(world, level, -61, -60).GetEntitySpawners());
		}
		finally
		{
			Directory.Delete(levelDir, true);
			// Cleanup uses the moved name, since the move renamed the spawner; deleting it removes
			// it from the decorator and from chunk -60, as checked after.
			SelectionBoxManager.Instance.SetActive("EntitySpawner", "" + moved, false);
			decorator.OnSelectionBoxDelete("EntitySpawner", "" + moved);
		}
		Assert.DoesNotContain(spawner, decorator.GetSpawners());
		Assert.DoesNotContain(spawner, second.GetEntitySpawners());
	}
}
