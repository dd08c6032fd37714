/*
 * Saves chunks of the shared game world and reads them into a fresh World through a disc provider
 * on the same save, comparing them cell by cell. Chunks are made by the flat terrain provider when
 * missing and changed with SetBlock. They are then written by the game manager's save or by the
 * reading provider's SaveAll. The fixture keeps one world across tests, so each test uses chunk
 * coordinates of its own.
 */
using System.IO;
using Xunit;

[Collection("Game")]
public class RegionSaveTests
{
	private GameFixture game;

	public RegionSaveTests(GameFixture _game)
	{
		this.game = _game;
		// Block tables are set up once per process; a null table means no earlier test did it.
		if (Block.BlocksById == null)
		{
			Block.InitializeBlocks();
		}
	}

	/// <summary>
	/// The flat terrain's chunk _x, _z in the running world, made as its provider makes it when it is not there yet.
	/// </summary>
	private Chunk flatChunk(int _x, int _z)
	{
		if (this.game.World.ChunkCache.GetChunkSync(_x, _z) == null)
		{
			ChunkProviderGenerateFlat flat = new ChunkProviderGenerateFlat(3, "TestFlat", "Region");
			flat.Init(this.game.World);
			flat.GetChunk(_x, _z);
		}
		return this.game.World.ChunkCache.GetChunkSync(_x, _z);
	}

	/// <summary>
	/// Starts _world on the save as the game's start does and reads in its chunks _x.._x+1 at _z.
	/// </summary>
	private static ChunkProviderDisc loadSaved(World _world, int _x, int _z)
	{
		// World and game names come from GamePrefs, so this reads the running game's save.
		ChunkProviderDisc provider = new ChunkProviderDisc(new WorldFileHeader(), GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName));
		_world.Init(null, provider, null, null, false);
		provider.GetChunk(_x, _z);
		provider.GetChunk(_x + 1, _z);
		return provider;
	}

	private static void assertSame(Chunk _expected, Chunk _actual)
	{
		Assert.NotNull(_actual);
		// Each of the 256 columns and 256 heights must match in block raw data and density.
		for (int i = 0; i < 256; i++)
		{
			Assert.Equal(_expected.GetHeight(i), _actual.GetHeight(i));
			for (int y = 0; y < 256; y++)
			{
				Assert.Equal(_expected.GetBlock(i, y).rawData, _actual.GetBlock(i, y).rawData);
				Assert.Equal(_expected.GetDensity(i, y), _actual.GetDensity(i, y));
			}
		}
	}

	[Fact]
	public void SavedWorldReadsBackTheSameFromTheSaveGamesRegionFiles()
	{
		// Chunks -993 and -992 lie in regions -32 and -31.
		Chunk a = this.flatChunk(-993, 40);
		Chunk b = this.flatChunk(-992, 40);
		// Local x 15 of chunk -993 and local x 0 of chunk -992, both at local z 3, so the two
		// changed blocks sit on either side of the chunk border.
		Vector3i posA = new Vector3i(-993 * 16 + 15, 70, 40 * 16 + 3);
		Vector3i posB = new Vector3i(-992 * 16, 10, 40 * 16 + 3);
		this.game.World.SetBlock(posA, new BlockValue(3950u), true, true);
		this.game.World.SetBlock(posB, BlockValue.Air, true, true);
		this.game.GameManager.SaveWorld();
		Assert.True(File.Exists(StaticDirectories.GetSaveGameRegionDir() + "/r.-32.1.ttc"));
		Assert.True(File.Exists(StaticDirectories.GetSaveGameRegionDir() + "/r.-31.1.ttc"));
		Assert.False(a.NeedsSaving);
		World saved = new World();
		RegionSaveTests.loadSaved(saved, -993, 40);
		Assert.Equal(3950, saved.GetBlock(posA).type);
		Assert.Equal(0, saved.GetBlock(posB).type);
		RegionSaveTests.assertSame(a, saved.ChunkCache.GetChunkSync(-993, 40));
		RegionSaveTests.assertSame(b, saved.ChunkCache.GetChunkSync(-992, 40));
		// loadSaved reads only chunks -993 and -992, so the next chunk is not in the new world.
		Assert.Null(saved.ChunkCache.GetChunkSync(-991, 40));
	}

	[Fact]
	public void ChunkReadBackAndChangedIsSavedAgainOverItsOldRecord()
	{
		this.flatChunk(-990, 41);
		Chunk neighbour = this.flatChunk(-989, 41);
		this.game.GameManager.SaveWorld();
		World world = new World();
		ChunkProviderDisc provider = RegionSaveTests.loadSaved(world, -990, 41);
		Chunk chunk = world.ChunkCache.GetChunkSync(-990, 41);
		// Mixed blocks make its record longer than its old place; taking them away again shorter.
		for (int i = 0; i < 256; i++)
		{
			// i & 15 gives x, 100 + (i >> 4) gives y 100..115, and (i * 7) & 15 gives z. Since 7
			// is odd, each y layer gets one block in every x and every z; for example, i = 17 is x
			// 1, y 101, z 7. Ids run 3951..3990 by i % 40.
			world.SetBlock(new Vector3i(-990 * 16 + (i & 15), 100 + (i >> 4), 41 * 16 + (i * 7 & 15)), new BlockValue((uint)(3951 + i % 40)), true, true);
		}
		provider.SaveAll();
		World grown = new World();
		RegionSaveTests.loadSaved(grown, -990, 41);
		RegionSaveTests.assertSame(chunk, grown.ChunkCache.GetChunkSync(-990, 41));
		for (int i = 0; i < 256; i++)
		{
			world.SetBlock(new Vector3i(-990 * 16 + (i & 15), 100 + (i >> 4), 41 * 16 + (i * 7 & 15)), BlockValue.Air, true, true);
		}
		provider.SaveAll();
		World shrunk = new World();
		RegionSaveTests.loadSaved(shrunk, -990, 41);
		// This is i = 0 of the loop above: x 0, y 100, z 0 of chunk -990, now air again.
		Assert.Equal(0, shrunk.GetBlock(-990 * 16, 100, 41 * 16).type);
		RegionSaveTests.assertSame(chunk, shrunk.ChunkCache.GetChunkSync(-990, 41));
		RegionSaveTests.assertSame(neighbour, shrunk.ChunkCache.GetChunkSync(-989, 41));
	}
}
