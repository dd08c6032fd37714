using System.Collections.Generic;

/// <summary>
/// Every recipe known to this process.
/// </summary>
public class CraftingManager
{
	private static List<Recipe> recipes = new List<Recipe>();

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

	public static Recipe[] GetAllRecipes()
	{
		return CraftingManager.recipes.ToArray();
	}
}
