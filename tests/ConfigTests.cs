/*
 * Checks, in the shared running game, that starting the game filled the block, item, buff, entity,
 * sound, noise, loot and spawner tables from the data config. It also checks that recipes load
 * from their file and that malformed or dangling XML makes each loader return false instead of
 * throwing. Every test reads the one GameFixture of the "Game" collection, so the tables it
 * asserts on are those the fixture's start loaded.
 */
using System.Text;
using Xunit;

[Collection("Game")]
public class ConfigTests
{
	private GameFixture game;

	public ConfigTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Wraps the text's UTF-8 bytes in a loader, so each failing case is built from a string and
	/// needs no file on disk.
	/// </summary>
	private static XmlLoader Xml(string _text)
	{
		return new XmlLoader(Encoding.UTF8.GetBytes(_text));
	}

	[Fact]
	public void TheGameStartLoadsEverySectionOfDataConfig()
	{
		Assert.NotNull(this.game.World);
		// A name resolves to a block value whose type indexes BlocksById.
		Block stone = Block.BlocksById[Block.GetBlockValueByName("stone").type];
		Assert.Equal(1, stone.BlockId);
		Assert.Equal("stone", stone.Material.SurfaceCategory);
		Assert.True(stone.BlocksMovement && stone.HasItemsToDrop(EnumDropEvent.Destroy));
		// Stone names no CanPickup, the usual case, and loads as a block that is not picked up.
		Assert.False(stone.CanPickUp);
		Block trunk = Block.BlocksById[Block.GetBlockValueByName("treeTrunk").type];
		Assert.IsType<TreeTrunkBlock>(trunk);
		Assert.IsType<BlockShapeModelEntity>(trunk.Shape);
		Assert.True(trunk.HasTag(BlockTags.TreeTrunk));
		Assert.Same(BlockMaterial.WaterMaterial, Block.BlocksById[Block.GetBlockValueByName("water").type].Material);

		// Each block has its item under its id; items.xml's follow the blocks' range, their fields read from their properties.
		Assert.Equal(2, ItemBase.GetItem("dirt").type);
		ItemBase stick = ItemBase.list[ItemBase.GetItem("stick").type];
		Assert.Equal(Block.BlockBufferSize + 1, stick.id);
		Assert.Equal(64, stick.StackNumber);
		Assert.Same(BlockMaterial.GetMaterial("wood"), stick.MadeOfMaterial);
		Assert.IsType<ItemToggle>(ItemBase.list[ItemBase.GetItem("flashlight").type]);

		MultiBuffClass bleeding = MultiBuffClass.FindClass("bleeding");
		Assert.Equal(30f, bleeding.FDuration);
		Assert.Equal(EnumMultiBuffModifier.Health, bleeding.Modifiers[0].TargetStat);

		EntityClass zombie = EntityClass.list[EntityClass.FromString("zombie01")];
		Assert.True(zombie.bIsEnemyEntity);
		Assert.Equal(typeof(LivingMovementController), zombie.classname);
		Assert.Equal(typeof(EntityPlayer), EntityClass.list[EntityClass.FromString("playerMale")].classname);

		// Alpha is a float, so it is compared to three decimal places.
		Assert.Equal(0.8f, Groups.GetColorForGroup("Tools").a, 3);
		Assert.Equal("itemdropped", AudioManager.AudioManagerConfig.Sounds["itemdropped"][0]);
		AIDirectorData.Noise noise;
		Assert.True(AIDirectorData.FindNoise("itemdropped", out noise));
		Assert.Equal(6.0, noise.range);

		LootContainer loot = LootContainer.lootList[0];
		Assert.True(loot.size == new Vector2i(4, 3));
		Assert.Equal(3, loot.items.Count);
		Assert.Equal(EntityClass.FromString("zombie01"), EntityGroups.list["ZombiesAll"][0].entityClassId);
		// A spawner's day entry holds from its day on.
		EntitySpawnerClass spawner = EntitySpawnerClass.list["ZombiesBuilding"];
		Assert.Equal(3, spawner.Day(6).totalAlive);
		Assert.Equal(6, spawner.Day(9).totalAlive);
		Assert.True(spawner.Day(7).bAttackPlayerImmediately && spawner.Day(7).bTerritorial);
		Assert.True(EntitySpawnerClass.list["RoamingHordeSpawnDay"].bDynamicSpawner);
	}

	[Fact]
	public void RecipesLoadFromTheirFileAndABadFileIsReportedNotThrown()
	{
		// Init2's own call: the recipes of Data/Config/recipes.xml, by item and grid cell.
		Assert.True(RecipesFromXml.LoadRecipies(new XmlLoader(GameUtils.GetRelativePath("Data/Config"), "recipes.xml")));
		// The first recipe whose output is the stick item; Array.Find gives null when none
		// matches.
		Recipe stickRecipe = System.Array.Find(CraftingManager.GetAllRecipes(), r => r.itemValue.Equals(ItemBase.GetItem("stick")));
		Assert.Equal(4, stickRecipe.count);
		// Ingredients are keyed by grid cell, here the cell at column 0, row 0.
		Assert.Equal(ItemBase.GetItem("wood"), stickRecipe.ingredients[new Vector2i(0, 0)].itemValue);

		// Text that does not parse, or names what is not there, makes its loader report false.
		Assert.False(RecipesFromXml.LoadRecipies(Xml("<recipes><recipe name=\"stick\">")));
		Assert.False(RecipesFromXml.LoadRecipies(Xml("<recipes><recipe name=\"noSuchItem\"/></recipes>")));
		// The Class property names a block type that does not exist.
		Assert.False(BlocksFromXml.CreateBlocks(Xml("<blocks><block id=\"4999\" name=\"x\"><property name=\"Class\" value=\"NoSuchBlock\"/></block></blocks>")));
		Assert.False(MaterialsFromXml.CreateMaterials(Xml("<materials><material/></materials>")));
		// These two loaders take the parsed document, not the loader itself.
		Assert.False(EntityGroupsFromXml.LoadEntityGroups(Xml("<entitygroups><entitygroup name=\"g\"><entity name=\"noSuchClass\"/></entitygroup></entitygroups>").document));
		Assert.False(EntitySpawnerClassesFromXml.LoadEntitySpawnerClasses(Xml("<spawning><entityspawner name=\"s\"/></spawning>").document));
		// The count is taken first so that the next line can be shown to add no class.
		int classes = EntityClass.list.Count;
		// This section loader returns nothing, so the effect is checked instead: an unknown entity
		// Class leaves the list as it was, and FromString gives -1 for the unknown name.
		WorldStaticData.LoadXmlSection("entityclasses", Xml("<entity_classes><entity_class name=\"e\"><property name=\"Class\" value=\"NoSuchEntity\"/></entity_class></entity_classes>"));
		Assert.Equal(classes, EntityClass.list.Count);
		Assert.Equal(-1, EntityClass.FromString("e"));
	}
}
