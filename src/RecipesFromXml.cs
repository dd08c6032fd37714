using System;
using System.Xml;

/// <summary>
/// Reads recipes.xml: &lt;recipe name="" count="" craft_area="" craft_tool="" craft_time=""&gt; with &lt;ingredient name="" count="" pos="x,y"/&gt;
/// children, the ingredient's cell in the crafting grid. Each recipe goes to the CraftingManager. Any error
/// aborts the load, which is logged and reported as false; recipes added before it stay.
/// </summary>
public class RecipesFromXml
{
	public static bool LoadRecipies(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <recipes> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("recipe"))
				{
					CraftingManager.AddRecipe(RecipesFromXml.ParseRecipe((XmlElement)xmlNode));
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing '" + _xmlFile.fileName + "' (" + ex.Message + ")");
			Log.Error("Loading of recipes aborted due to errors!");
			return false;
		}
		return true;
	}

	private static Recipe ParseRecipe(XmlElement _element)
	{
		Recipe recipe = new Recipe();
		recipe.itemValue = RecipesFromXml.GetItem(_element.GetAttribute("name"));
		if (_element.HasAttribute("count"))
		{
			recipe.count = int.Parse(_element.GetAttribute("count"));
		}
		if (_element.HasAttribute("craft_area"))
		{
			recipe.craftingArea = _element.GetAttribute("craft_area");
		}
		if (_element.HasAttribute("craft_tool"))
		{
			recipe.craftingTool = RecipesFromXml.GetItem(_element.GetAttribute("craft_tool"));
		}
		if (_element.HasAttribute("craft_time"))
		{
			recipe.craftingTime = GameUtils.ParseFloat(_element.GetAttribute("craft_time"));
		}
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("ingredient"))
			{
				XmlElement ingredient = (XmlElement)xmlNode;
				int count = ingredient.HasAttribute("count") ? int.Parse(ingredient.GetAttribute("count")) : 1;
				recipe.ingredients[GameUtils.ParseVector2Int(ingredient.GetAttribute("pos"))] = new InventoryField(RecipesFromXml.GetItem(ingredient.GetAttribute("name")), count);
			}
		}
		return recipe;
	}

	/// <summary>
	/// Writes every recipe of the CraftingManager to the file, in the form LoadRecipies reads.
	/// </summary>
	public static void SaveRecipes(string _fileName)
	{
		XmlDocument doc = new XmlDocument();
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
		XmlElement root = doc.CreateElement("recipes");
		doc.AppendChild(root);
		foreach (Recipe recipe in CraftingManager.GetAllRecipes())
		{
			XmlElement element = doc.CreateElement("recipe");
			element.SetAttribute("name", recipe.GetName());
			element.SetAttribute("count", recipe.count.ToString());
			if (recipe.craftingArea.Length > 0)
			{
				element.SetAttribute("craft_area", recipe.craftingArea);
			}
			if (!recipe.craftingTool.Equals(ItemValue.None))
			{
				element.SetAttribute("craft_tool", ItemBase.list[recipe.craftingTool.type].GetItemName(recipe.craftingTool));
			}
			if (recipe.craftingTime > 0f)
			{
				element.SetAttribute("craft_time", recipe.craftingTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			foreach (System.Collections.Generic.KeyValuePair<Vector2i, InventoryField> ingredient in recipe.ingredients)
			{
				XmlElement child = doc.CreateElement("ingredient");
				child.SetAttribute("name", ItemBase.list[ingredient.Value.itemValue.type].GetItemName(ingredient.Value.itemValue));
				child.SetAttribute("count", ingredient.Value.count.ToString());
				child.SetAttribute("pos", ingredient.Key.x + "," + ingredient.Key.y);
				element.AppendChild(child);
			}
			root.AppendChild(element);
		}
		// Written without a byte-order mark, which XmlLoader doesn't take, so the next start loads the file.
		using (System.IO.StreamWriter writer = new System.IO.StreamWriter(_fileName))
		{
			doc.Save(writer);
		}
	}

	private static ItemValue GetItem(string _name)
	{
		ItemValue itemValue = ItemBase.GetItem(_name);
		if (itemValue.Equals(ItemValue.None))
		{
			throw new Exception("Item '" + _name + "' not found!");
		}
		return itemValue;
	}
}
