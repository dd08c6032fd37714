/*
 * Sends the full crafting recipe list, which replaces the local list on receipt. Write ignores the
 * recipes field and serializes CraftingManager.GetAllRecipes instead. Read fills the field, and
 * Process clears CraftingManager, then initializes each received recipe and adds it back.
 */
using System.Collections.Generic;
using System.IO;

public class NetPackage_RecipesList : Package
{
	public NetPackage_RecipesList()
	{
		recipes = new List<Recipe>();
	}


	public override PackageType GetPackageType()
	{
		return PackageType.RecipesList;
	}


	public override void Read(BinaryReader _reader)
	{
		this.recipes.Clear();
		int num = _reader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			Recipe recipe = new Recipe();
			recipe.Read(_reader);
			this.recipes.Add(recipe);
		}
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		Recipe[] allRecipes = CraftingManager.GetAllRecipes();
		_writer.Write(allRecipes.Length);
		foreach (Recipe recipe in allRecipes)
		{
			recipe.Write(_writer);
		}
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		CraftingManager.ClearAllRecipes();
		foreach (Recipe recipe in this.recipes)
		{
			recipe.Init();
			CraftingManager.AddRecipe(recipe);
		}
	}


	public override int GetEstimatedPackageSize()
	{
		// The size is measured once by writing the whole package to memory and is cached in a
		// static shared by every instance. It stays 0 while no recipes have been read.
		if (NetPackage_RecipesList.buffLength == 0 && recipes.Count > 0)
		{
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			Write(binaryWriter);
			buffLength = (int)binaryWriter.BaseStream.Length;
		}

		return buffLength;
	}

	private static int buffLength = 0;

	private List<Recipe> recipes;
}
