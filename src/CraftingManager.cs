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

	public static Recipe[] GetAllRecipes()
	{
		return CraftingManager.recipes.ToArray();
	}
}
