/*
 * Checks crafting against three test items registered under fixed ids: a recipe sent in the
 * server's recipe package must land intact in the client's CraftingManager, and a 3x3 CraftingGrid
 * must match a recipe only when each ingredient cell holds its full count and the recipe has no
 * other crafting area. Both tests share CraftingManager's global recipe list with the running
 * game, so the package test reloads recipes.xml afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class CraftingTests
{
	private GameFixture game;

	/// <summary>
	/// Field initializers run for each test's instance, so every test registers these ids in
	/// ItemBase.list again, overwriting any earlier entry at the same id.
	/// </summary>
	private ItemValue stick = Item(8101, "testStick");

	private ItemValue cloth = Item(8102, "testCloth");

	private ItemValue torch = Item(8103, "testTorch");

	public CraftingTests(GameFixture _game)
	{
		this.game = _game;
	}

	private static ItemValue Item(int _id, string _name)
	{
		// The global list is what resolves the id of the returned ItemValue to an item.
		ItemBase.list[_id] = new ItemBase { id = _id, name = _name };
		return new ItemValue((uint)_id);
	}

	/// <summary>
	/// Two torches from a stick with a cloth on top of it.
	/// </summary>
	private Recipe TorchRecipe()
	{
		Recipe recipe = new Recipe { itemValue = this.torch, count = 2 };
		// Cells are offsets from the recipe's origin: the stick sits one row below the cloth at
		// (0, 0).
		recipe.ingredients[new Vector2i(0, -1)] = new InventoryField(this.stick, 1);
		recipe.ingredients[new Vector2i(0, 0)] = new InventoryField(this.cloth, 1);
		return recipe;
	}

	[Fact]
	public void TheServersRecipesReachTheClientsCraftingManagerByTheirPackage()
	{
		CraftingManager.ClearAllRecipes();
		CraftingManager.AddRecipe(this.TorchRecipe());
		MemoryStream ms = new MemoryStream();
		new NetPackage_RecipesList().Write(new BinaryWriter(ms));
		ms.Position = 0;
		BinaryReader br = new BinaryReader(ms);
		Package package = Package.CreatePackage(Package.ReadPackageType(br));
		// Cleared after writing, so the one recipe asserted afterwards can only have come from the
		// package.
		CraftingManager.ClearAllRecipes();
		try
		{
			package.Read(br);
			package.Process(this.game.World, this.game.GameManager);
			Recipe recipe = Assert.Single(CraftingManager.GetAllRecipes());
			Assert.Equal(new InventoryField(this.torch, 2), new InventoryField(recipe.itemValue, recipe.count));
			Assert.Equal(new InventoryField(this.cloth, 1), recipe.ingredients[new Vector2i(0, 0)]);
		}
		finally
		{
			CraftingManager.ClearAllRecipes();
			// Puts the game's own recipes back for the other tests in the "Game" collection.
			RecipesFromXml.LoadRecipies(new XmlLoader(GameUtils.GetRelativePath("Data/Config"), "recipes.xml"));
		}
	}

	[Fact]
	public void EachIngredientMustLieInFullInItsCellAndForgeRecipesNeverMatch()
	{
		Recipe recipe = this.TorchRecipe();
		InventoryField[] items = new InventoryField[9];
		CraftingGrid grid = new CraftingGrid(items, 3, 3);
		items[grid.GridPosToIdx(0, -1)] = new InventoryField(this.stick, 1);
		// The cloth lies one cell right of where the recipe wants it, so the grid does not match.
		items[grid.GridPosToIdx(1, 0)] = new InventoryField(this.cloth, 1);
		Assert.False(grid.CanCraft(recipe));
		items[grid.GridPosToIdx(0, 0)] = new InventoryField(this.cloth, 1);
		Assert.True(grid.CanCraft(recipe));
		// Now the recipe wants 2 cloth in that cell while the grid holds 1, so a partial stack
		// fails.
		recipe.ingredients[new Vector2i(0, 0)] = new InventoryField(this.cloth, 2);
		Assert.False(grid.CanCraft(recipe));

		recipe = this.TorchRecipe();
		recipe.craftingArea = "forge";
		Assert.False(grid.CanCraft(recipe));
	}
}
