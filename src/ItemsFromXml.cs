using System;
using System.Xml;

/// <summary>
/// Makes the items: one for each block, under the block's id and name, then those of items.xml,
/// &lt;item id="" name=""&gt; with &lt;property name value/&gt; children, each at Block.BlockBufferSize + id. Class
/// names the item's class by its plain name (ItemBase if missing). The items' fields are read from
/// their properties by ItemBase.LateInitAll.
/// </summary>
public class ItemsFromXml
{
	public static void CreateItemsFromBlocks()
	{
		for (int i = 0; i < Block.BlocksById.Length; i++)
		{
			Block block = Block.BlocksById[i];
			if (block != null && !(block is BlockPlaceholder))
			{
				ItemBase item = new ItemBase();
				item.id = i;
				item.name = block.GetBlockName();
				item.Properties = block.Properties;
				ItemBase.list[i] = item;
			}
		}
	}

	/// <summary>
	/// Any error aborts the load, which is logged and reported as false; items made before it stay.
	/// </summary>
	public static bool CreateItems(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <items> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("item"))
				{
					ItemsFromXml.ParseItem((XmlElement)xmlNode);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'items.xml' (" + ex.Message + ")");
			Log.Error("Loading of items aborted due to errors!");
			return false;
		}
		return true;
	}

	private static void ParseItem(XmlElement _element)
	{
		if (!_element.HasAttribute("id") || !_element.HasAttribute("name"))
		{
			throw new Exception("item must have an id and a name attribute");
		}
		DynamicProperties properties = new DynamicProperties();
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("property"))
			{
				properties.Add((XmlElement)xmlNode);
			}
		}
		string className = properties.Values.ContainsKey("Class") ? properties.Values["Class"] : "ItemBase";
		Type type = Type.GetType(className);
		if (type == null || !typeof(ItemBase).IsAssignableFrom(type))
		{
			throw new Exception("Class '" + className + "' of item '" + _element.GetAttribute("name") + "' not found!");
		}
		ItemBase item = (ItemBase)Activator.CreateInstance(type);
		item.id = Block.BlockBufferSize + int.Parse(_element.GetAttribute("id"));
		item.name = _element.GetAttribute("name");
		item.Properties = properties;
		ItemBase.list[item.id] = item;
	}
}
