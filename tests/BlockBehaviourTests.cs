/*
 * Places blocks from the block list on cleared ground of one loaded chunk and checks what the
 * running world does with them: growth and scheduled updates, stacked blocks, falling without
 * support, blocks set off by a living entity, a locked chest, a campfire and a backpack. The tests
 * find their cells through onGround, which strips whatever stands on the supported ground of a
 * column, so cases in different columns do not see each other's blocks. Entities come from spawn
 * with ids from a shared counter and go again through remove in a finally block. Tile entity state
 * is checked after reloaded saves and loads the chunk.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The block classes of blocks.xml at work in the running world, on the ground of chunk 24,20, each
/// case in its own columns.
/// </summary>
[Collection("Game")]
public class BlockBehaviourTests
{
	private GameFixture game;

	/// <summary>
	/// Chunk 24,20, whose heights onGround reads and which reloaded saves.
	/// </summary>
	private Chunk chunk;

	/// <summary>
	/// Static so ids stay distinct across the test instances xUnit makes: each spawn takes 9000
	/// plus the count so far, so the third entity spawned gets 9002.
	/// </summary>
	private static int spawned;

	public BlockBehaviourTests(GameFixture _game)
	{
		this.game = _game;
		// LoadArea asks the provider only for chunks the cache lacks, so a chunk changed by an
		// earlier test is reused as it stands; onGround clears what those tests left.
		this.chunk = BlockShapeTests.LoadArea(_game, 24, 20);
	}

	private World world
	{
		get { return this.game.World; }
	}

	// The cell above the ground (the generated blocks, fully supported) of local column _lx,_lz, with what stood on it
	// cleared away.
	private Vector3i onGround(int _lx, int _lz)
	{
		// Starts in world coordinates at the height the chunk keeps for the column and walks down
		// from there.
		Vector3i pos = this.chunk.GetWorldPos() + new Vector3i(_lx, this.chunk.GetHeight(ChunkCoordinates.ToLocalIndex(_lx, _lz)), _lz);
		// A cell is ground only if its block's shape is solid and its stability is 15; anything
		// else, such as a plant or a loose block an earlier test placed, becomes air on the way
		// down.
		while (!Block.BlocksById[this.world.GetBlock(pos).type].Shape.IsSolid || this.world.GetStability(pos.x, pos.y, pos.z) != 15)
		{
			this.world.SetBlockRPC(pos, BlockValue.Air);
			pos = pos - Vector3i.up;
		}
		// The cell above that ground, which is air.
		return pos + Vector3i.up;
	}

	private void set(Vector3i _pos, string _name)
	{
		// A null name stands for air, which is how the tests remove a block.
		this.world.SetBlockRPC(_pos, (_name == null) ? BlockValue.Air : Block.GetBlockValueByName(_name));
	}

	private string nameAt(Vector3i _pos)
	{
		// Air's name comes back null, which the Assert.Null checks rely on.
		return Block.BlocksById[this.world.GetBlock(_pos).type].GetBlockName();
	}

	private T spawn<T>(string _name) where T : Entity2
	{
		T entity = new GameObject(_name).AddComponent<T>();
		entity.entityId = 9000 + BlockBehaviourTests.spawned++;
		this.world.SpawnEntityInWorld(entity, true);
		return entity;
	}

	private void remove(Entity2 _entity)
	{
		this.world.RemoveEntity(_entity.entityId);
		// The world drops the entity by id before its game object is destroyed.
		Object.Destroy(_entity.gameObject);
	}

	// The chunk as it is saved and loaded again.
	private Chunk reloaded()
	{
		MemoryStream stream = new MemoryStream();
		this.chunk.save(new BinaryWriter(stream));
		// Rewinds so that load reads from the start of what save wrote; the copy is never put into
		// the world.
		stream.Position = 0;
		Chunk copy = new Chunk();
		copy.load(new BinaryReader(stream), Chunk.WORLD_HEADER_VERSION);
		return copy;
	}

	[Fact]
	public void BlockTicksGrowPlantsAndRunScheduledUpdatesWhenDue()
	{
		Vector3i corn = this.onGround(2, 2);
		Vector3i roofed = this.onGround(2, 6);
		// The cobblestone roof over the second plant keeps light from it.
		this.set(roofed + Vector3i.up, "cobblestone");
		this.set(roofed, "corn");
		// Queues an update for the roofed corn; the test expects that update to kill it for lack
		// of light.
		this.world.GetWBT().AddScheduledBlockUpdate(0, roofed, Block.GetBlockValueByName("corn").type, 5);
		Assert.Equal("corn", this.nameAt(roofed));
		this.set(corn - Vector3i.up, "dirt");
		this.set(corn, "corn");
		EntityPlayer player = this.spawn<EntityPlayer>("grower");
		// The player stands on the growing corn's cell while frames run.
		player.position = corn.ToVector3();
		try
		{
			// The plant grows stage by stage into a stalk three blocks high; the roofed one, without light, dies at its
			// update and lets its roof fall.
			this.game.RunFrames(null, () => this.nameAt(corn + 2f * Vector3i.up) == "cornStalk" && this.nameAt(roofed) != "corn");
			Assert.Equal("cornStalk", this.nameAt(corn));
			// The meta2 of the three stalk cells, bottom to top, must be 1, 1 and 2.
			Assert.Equal(new int[] { 1, 1, 2 }, new int[] { this.world.GetBlock(corn).meta2, this.world.GetBlock(corn + Vector3i.up).meta2, this.world.GetBlock(corn + 2f * Vector3i.up).meta2 });
		}
		finally
		{
			this.remove(player);
		}
	}

	[Fact]
	public void StackedBlocksFillAboveThemAndGoTogether()
	{
		foreach (string name in new string[] { "cactus", "tallReeds" })
		{
			// The name's length picks the column, 6 for cactus and 9 for tallReeds, so the two
			// cases do not share ground.
			Vector3i pos = this.onGround(name.Length, 9);
			this.set(pos, name);
			// Placing the base fills the two cells above with copies; the top copy has bit 1 of
			// its meta set and nothing stands above it.
			Assert.Equal(name, this.nameAt(pos + 2f * Vector3i.up));
			Assert.Equal(1, this.world.GetBlock(pos + 2f * Vector3i.up).meta & 1);
			Assert.Null(this.nameAt(pos + 3f * Vector3i.up));
			// The cactus goes when a copy goes, the reeds when their base goes.
			this.set((name == "cactus") ? pos + 2f * Vector3i.up : pos, null);
			Assert.Null(this.nameAt(pos));
			Assert.Null(this.nameAt(pos + Vector3i.up));
			Assert.Null(this.nameAt(pos + 2f * Vector3i.up));
		}
	}

	[Fact]
	public void BlocksLeftWithoutSupportFall()
	{
		// A pillar on the ground holds an arm beside its top, over the open air.
		Vector3i pillar = this.onGround(12, 2);
		Vector3i armGround = this.onGround(13, 2);
		// The pillar rises at least one cell above its own ground and one above the arm's ground;
		// with pillar ground at 64 and arm ground at 66, it spans 64 to 67 and the arm sits at 67
		// over the empty cell 66.
		Vector3i top = new Vector3i(pillar.x, System.Math.Max(pillar.y + 1, armGround.y + 1), pillar.z);
		for (Vector3i pos = pillar; pos.y <= top.y; pos = pos + Vector3i.up)
		{
			this.set(pos, "cobblestone");
		}
		Vector3i arm = new Vector3i(armGround.x, top.y, armGround.z);
		this.set(arm, "wood");
		Assert.Equal("wood", this.nameAt(arm));
		// With the top gone the wood has nothing holding it and falls one cell onto the ground,
		// while the pillar below stays.
		this.set(top, null);
		Assert.Null(this.nameAt(arm));
		Assert.Equal("wood", this.nameAt(armGround));
		Assert.Equal("cobblestone", this.nameAt(top - Vector3i.up));
	}

	[Fact]
	public void CountdownAndGrowingBlocksChangeWhenALivingEntityFallsThrough()
	{
		EntityAlive victim = this.spawn<EntityAlive>("victim");
		try
		{
			Vector3i spikes = this.onGround(12, 6);
			this.set(spikes, "spikesCountdown");
			Block block = Block.BlocksById[this.world.GetBlock(spikes).type];
			Assert.True(block.CanFallThrough(this.world, spikes.x, spikes.y, spikes.z, this.world.GetBlock(spikes), victim));
			Assert.True(block.CanFallThrough(this.world, spikes.x, spikes.y, spikes.z, this.world.GetBlock(spikes), victim));
			// Two fall-throughs leave meta2 at 2, one count per fall.
			Assert.Equal(2, this.world.GetBlock(spikes).meta2);
			Vector3i thorns = this.onGround(12, 8);
			this.set(thorns, "thornsSmall");
			block = Block.BlocksById[this.world.GetBlock(thorns).type];
			Assert.True(block.CanFallThrough(this.world, thorns.x, thorns.y, thorns.z, this.world.GetBlock(thorns), victim));
			// Falling through the small thorns turns them into big thorns with damage 1.
			Assert.Equal("thornsBig", this.nameAt(thorns));
			Assert.Equal(1, this.world.GetBlock(thorns).damage);
			// A dead entity no longer sets them off.
			victim.Health = 0;
			Assert.False(block.CanFallThrough(this.world, spikes.x, spikes.y, spikes.z, this.world.GetBlock(spikes), victim));
		}
		finally
		{
			this.remove(victim);
		}
	}

	[Fact]
	public void LockedContainerLetsInWhoGivesItsPasswordAndKeepsWhomItLetIn()
	{
		Vector3i pos = this.onGround(6, 12);
		this.set(pos, "lockedChest");
		SecureTileEntity2 te = (SecureTileEntity2)this.world.GetTileEntity(pos);
		// A locked chest holds a grid of 4 by 3 slots.
		Assert.Equal(new Vector2i(4, 3), te.GetContainerSize());
		te.SetOwner("owner");
		EntityPlayer visitor = this.spawn<EntityPlayer>("visitor");
		string visitorId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(visitor.EntityName);
		Block chest = Block.BlocksById[this.world.GetBlock(pos).type];
		try
		{
			// Command 1 from the visitor leaves the chest locked; command 0 is then refused to
			// someone not yet let in.
			Assert.True(chest.TryExecuteActivation(1, this.world, 0, pos, this.world.GetBlock(pos), visitor));
			Assert.True(te.IsLocked());
			Assert.False(chest.TryExecuteActivation(0, this.world, 0, pos, this.world.GetBlock(pos), visitor));
			bool changed;
			// The owner's first password sets it, which changed reports.
			Assert.True(te.CheckPassword("secret", "owner", out changed) && changed);
			// A wrong guess does not let the visitor in; the right password does, and then command
			// 0 succeeds.
			Assert.False(te.CheckPassword("guess", visitorId, out changed));
			Assert.False(te.IsUserAllowed(visitorId));
			Assert.True(te.CheckPassword("secret", visitorId, out changed));
			Assert.True(chest.TryExecuteActivation(0, this.world, 0, pos, this.world.GetBlock(pos), visitor));
			// The lock, the allowed visitor and the owner must all survive a save and load of the
			// chunk.
			SecureTileEntity2 loaded = (SecureTileEntity2)this.reloaded().GetTileEntity(World.toBlock(pos));
			Assert.True(loaded.IsLocked() && loaded.IsUserAllowed(visitorId) && loaded.IsOwner("owner"));
			// A new password from the owner lets everyone else out again.
			te.CheckPassword("other", "owner", out changed);
			Assert.False(te.IsUserAllowed(visitorId));
		}
		finally
		{
			this.remove(visitor);
		}
	}

	[Fact]
	public void CampfireBurnsItsFuelCooksByItsRecipeLightsUpAndKeepsItsStateWithItsChunk()
	{
		Vector3i pos = this.onGround(9, 12);
		this.set(pos, "campfire");
		TileEntityCampfire te = (TileEntityCampfire)this.world.GetTileEntity(pos);
		// Three fuel slots with one wood in the first, a cooking pot as utensil and four input
		// slots with one raw meat.
		te.SetFuel(new InventoryField[] { new InventoryField(ItemBase.GetItem("wood"), 1), InventoryField.Empty, InventoryField.Empty });
		te.SetUtensil(new InventoryField(ItemBase.GetItem("cookingPot"), 1));
		te.SetInput(new InventoryField[] { new InventoryField(ItemBase.GetItem("meatRaw"), 1), InventoryField.Empty, InventoryField.Empty, InventoryField.Empty });
		te.SetCurrentRecipe(te.GetRecipeFromInputGrid());
		Assert.NotNull(te.GetCurrentRecipe());
		te.Cook();
		// What stands by it takes the world's light, as a client's machine shows it.
		GameManager.IsDedicatedServer = false;
		GameObject lit = new GameObject("lit");
		GameObject dark = new GameObject("dark");
		try
		{
			foreach (GameObject go in new GameObject[] { lit, dark })
			{
				go.AddComponent<MeshFilter>();
				go.AddComponent<Renderer>();
				go.AddComponent<UpdateLightOnAllMaterials>();
			}
			// One object sits in the fire's cell and one four cells lower; the wait ends when the
			// meat is cooked, the lit one's red is above 0.9 and the dark one's is near 0.3.
			lit.transform.position = pos.ToVector3() + new Vector3(0.5f, 0.5f, 0.5f);
			dark.transform.position = pos.ToVector3() + new Vector3(0.5f, -3.5f, 0.5f);
			this.game.RunFrames(null, () => te.GetOutput().count == 1 && lit.GetComponent<Renderer>().materials[0].color.r > 0.9f && System.Math.Abs(dark.GetComponent<Renderer>().materials[0].color.r - 0.3f) < 0.05f);
		}
		finally
		{
			GameManager.IsDedicatedServer = true;
			Object.Destroy(lit);
			Object.Destroy(dark);
		}
		Assert.Equal(ItemBase.GetItem("meatCooked"), te.GetOutput().itemValue);
		// The meat is used up, fuel slot 2 stays empty and the fire still burns.
		Assert.True(te.IsInputEmpty() && te.GetFuel()[2].IsEmpty() && te.IsBurning);
		// The fire's cell holds meta 15 and gives block light 15.
		Assert.Equal(15, this.world.GetBlock(pos).meta);
		Assert.Equal(15, this.world.GetBlockLightValue(pos));
		TileEntityCampfire loaded = (TileEntityCampfire)this.reloaded().GetTileEntity(World.toBlock(pos));
		Assert.Equal(1, loaded.GetOutput().count);
		Assert.Equal(ItemBase.GetItem("cookingPot"), loaded.GetUtensil().itemValue);
		// The loaded fire keeps its output, its utensil and fuel left in slot 0.
		Assert.True(loaded.GetFuelLeft(0) > 0);
	}

	[Fact]
	public void BackpackHoldsWhatItsPlayerDroppedUntilItGoes()
	{
		Vector3i pos = this.onGround(13, 12);
		this.set(pos, "backpack");
		SecureTileEntity2 te = (SecureTileEntity2)this.world.GetTileEntity(pos);
		Assert.Equal(BlockConstants.InventorySlotsBackpack, te.GetItems().Length);
		// Seven sticks in slot 5 must survive a save and load of the chunk.
		te.GetItems()[5] = new InventoryField(ItemBase.GetItem("stick"), 7);
		Assert.Equal(7, ((SecureTileEntity2)this.reloaded().GetTileEntity(World.toBlock(pos))).GetItems()[5].count);
		EntityPlayerLocal player = this.spawn<EntityPlayerLocal>("dropper");
		try
		{
			player.SetDroppedBackpackPosition(pos);
			// Removing the backpack block resets the player's dropped backpack position to zero
			// and takes away its tile entity.
			this.set(pos, null);
			Assert.Equal(Vector3i.zero, player.GetDroppedBackpackPosition());
			Assert.Null(this.world.GetTileEntity(pos));
		}
		finally
		{
			this.remove(player);
		}
	}
}
