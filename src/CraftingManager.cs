using System.Collections.Generic;

/// <summary>
/// Every recipe known to this process.
/// </summary>
public class CraftingManager
{
	private static List<Recipe> recipes = new List<Recipe>();

	// The names of the recipes the local player has crafted.
	public static List<string> AlreadyCraftedList = new List<string>();

	public static void AddRecipe(Recipe _recipe)
	{
		CraftingManager.recipes.Add(_recipe);
	}

	public static void ClearAllRecipes()
	{
		CraftingManager.recipes.Clear();
	}

	public static void Cleanup()
	{
		CraftingManager.ClearAllRecipes();
	}

	// The recipes of a crafting area ("forge", "campfire").
	public static List<Recipe> GetCraftingAreaRecipes(string _craftingArea)
	{
		List<Recipe> list = new List<Recipe>();
		for (int i = 0; i < CraftingManager.recipes.Count; i++)
		{
			if (CraftingManager.recipes[i].craftingArea == _craftingArea)
			{
				list.Add(CraftingManager.recipes[i]);
			}
		}
		return list;
	}

	public static List<Recipe> GetRecipes()
	{
		return CraftingManager.recipes;
	}

	// The recipes that make the item of that name.
	public static Recipe[] GetRecipes(string _name)
	{
		List<Recipe> list = new List<Recipe>();
		for (int i = 0; i < CraftingManager.recipes.Count; i++)
		{
			if (CraftingManager.recipes[i].GetName() == _name)
			{
				list.Add(CraftingManager.recipes[i]);
			}
		}
		return list.ToArray();
	}

	// Takes away the recipes of the crafting grid.
	public static void ClearAllGeneralRecipes()
	{
		CraftingManager.recipes.RemoveAll(r => r.craftingArea.Equals(string.Empty));
	}

	// Takes away the recipes of the crafting area that need the tool.
	public static void ClearCraftAreaRecipes(string _craftingArea, ItemValue _craftingTool)
	{
		CraftingManager.recipes.RemoveAll(r => r.craftingArea.Equals(_craftingArea) && r.craftingTool.type == _craftingTool.type);
	}

	/// <summary>
	/// The first recipe of the crafting grid that makes the item, which scrapping it undoes; null if none.
	/// </summary>
	public static Recipe GetFirstScrapableRecipe(ItemValue _itemValue)
	{
		for (int i = 0; i < CraftingManager.recipes.Count; i++)
		{
			if (CraftingManager.recipes[i].craftingArea.Equals(string.Empty) && CraftingManager.recipes[i].itemValue.type == _itemValue.type)
			{
				return CraftingManager.recipes[i];
			}
		}
		return null;
	}

	public static Recipe[] GetAllRecipes()
	{
		return CraftingManager.recipes.ToArray();
	}
}
