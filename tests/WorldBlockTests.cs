using Xunit;

[Collection("Game")]
public class WorldBlockTests
{
	private GameFixture game;

	public WorldBlockTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Registers a block of class T under _id as the block loader does: placeholders for every id, then the block's properties parsed.
	/// </summary>
	public static BlockValue RegisterBlock<T>(int _id) where T : Block, new()
	{
		if (Block.BlocksById == null)
		{
			Block.InitializeBlocks();
		}
		T block = new T();
		block.BlockId = _id;
		block.SetBlockName("test" + _id);
		block.Properties.Values["CanPickup"] = "false";
		block.ParseProperties();
		return new BlockValue((uint)_id);
	}

	/// <summary>
	/// Loads the flat test terrain's chunks _x-1.._x+1, _z-1.._z+1 into the running world; ground is solid up to y 61.
	/// </summary>
	public static Chunk LoadFlatChunks(World _world, int _x, int _z)
	{
		ChunkProviderGenerateFlat provider = new ChunkProviderGenerateFlat(3, "TestFlat", "Region");
		provider.Init(_world);
		for (int x = _x - 1; x <= _x + 1; x++)
		{
			for (int z = _z - 1; z <= _z + 1; z++)
			{
				if (_world.ChunkCache.GetChunkSync(x, z) == null)
				{
					provider.GetChunk(x, z);
				}
			}
		}
		return _world.ChunkCache.GetChunkSync(_x, _z);
	}

	[Fact]
	public void SetBlockRPCStoresTheBlockInItsChunkAndTellsItsNeighbours()
	{
		World world = this.game.World;
		BlockValue stone = RegisterBlock<Block>(3901);
		BlockValue plant = RegisterBlock<SupportDependentBlock>(3902);
		Chunk chunk = LoadFlatChunks(world, 70, 70);
		Vector3i pos = new Vector3i(70 * 16 + 5, 62, 70 * 16 + 9);
		world.SetBlockRPC(pos, stone);
		world.SetBlockRPC(pos + Vector3i.up, plant);
		Assert.Equal(3901, world.GetBlock(pos).type);
		Assert.Equal(3901, world.ChunkCache.GetBlock(pos).type);
		Assert.Same(chunk, world.GetChunkFromWorldPos(pos));
		Assert.Equal(3901, chunk.GetBlock(5, 62, 9).type);
		Assert.Equal(63, chunk.GetHeight(ChunkCoordinates.ToLocalIndex(5, 9)));
		Assert.Equal(3902, world.GetBlock(pos + Vector3i.up).type);
		// The plant above is told its support went and takes itself away.
		world.SetBlockRPC(pos, BlockValue.Air);
		Assert.Equal(0, world.GetBlock(pos).type);
		Assert.Equal(0, world.GetBlock(pos + Vector3i.up).type);
		Assert.Equal(61, chunk.GetHeight(ChunkCoordinates.ToLocalIndex(5, 9)));
	}

	[Fact]
	public void SetBlockAddsChangesAndRemovesWithLightAndSkipsUntoldOrUnloadedPlaces()
	{
		World world = this.game.World;
		BlockValue stone = RegisterBlock<Block>(3901);
		BlockValue plant = RegisterBlock<SupportDependentBlock>(3902);
		BlockValue box = RegisterBlock<LootContainerBlock>(3903);
		Chunk chunk = LoadFlatChunks(world, 73, 70);
		Vector3i pos = new Vector3i(73 * 16 + 2, 62, 70 * 16 + 3);
		Vector3i local = new Vector3i(2, 62, 3);
		// Added to the chunk: the container's tile entity; its light follows its meta.
		world.SetBlockRPC(pos, box);
		Assert.IsType<TileEntityForge>(chunk.GetTileEntity(local));
		Assert.Equal(0, world.GetBlockLightValue(pos));
		Assert.Equal(0, chunk.GetLight(2, 61, 3, Chunk.LIGHT_TYPE.SUN));
		Assert.Equal(15, chunk.GetLight(2, 63, 3, Chunk.LIGHT_TYPE.SUN));
		box.Meta = 1;
		world.SetBlockRPC(pos, box);
		Assert.Equal(15, world.GetBlockLightValue(pos));
		Assert.Equal(1, world.GetBlock(pos).Meta);
		world.SetBlockRPC(pos, BlockValue.Air);
		Assert.Null(chunk.GetTileEntity(local));
		Assert.Equal(0, world.GetBlockLightValue(pos));
		Assert.Equal(15, chunk.GetLight(2, 62, 3, Chunk.LIGHT_TYPE.SUN));
		// Without notification the plant keeps standing on nothing.
		world.SetBlockRPC(pos, stone);
		world.SetBlockRPC(pos + Vector3i.up, plant);
		world.SetBlock(pos, BlockValue.Air, false, true);
		Assert.Equal(3902, world.GetBlock(pos + Vector3i.up).type);
		world.SetBlockRPC(pos + Vector3i.up, BlockValue.Air);
		// No chunk there: nothing is stored.
		Vector3i far = new Vector3i(-5000, 70, -5000);
		Assert.Equal(0, world.SetBlock(0, far, stone, true, true).type);
		Assert.Equal(0, world.GetBlock(far).type);
	}
}
