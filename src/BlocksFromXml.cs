using System;
using System.Xml;

/// <summary>
/// Builds the blocks from blocks.xml: &lt;block id="" name=""&gt; with &lt;property name value/&gt; and
/// &lt;drop event name count prob/&gt; children. Class names the block's class by its plain name (Block if
/// missing), Shape the shape class after "BlockShape" (a cube if missing), Material a material by id.
/// Any error aborts the load, which is logged and reported as false; blocks made before it stay.
/// </summary>
public class BlocksFromXml
{
	public static bool CreateBlocks(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <blocks> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("block"))
				{
					BlocksFromXml.ParseBlock((XmlElement)xmlNode);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'blocks.xml' (" + ex.Message + ")");
			Log.Error("Loading of blocks aborted due to errors!");
			return false;
		}
		return true;
	}

	private static void ParseBlock(XmlElement _element)
	{
		if (!_element.HasAttribute("id") || !_element.HasAttribute("name"))
		{
			throw new Exception("block must have an id and a name attribute");
		}
		string name = _element.GetAttribute("name");
		DynamicProperties properties = new DynamicProperties();
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("property"))
			{
				properties.Add((XmlElement)xmlNode);
			}
		}
		string className = properties.Values.ContainsKey("Class") ? properties.Values["Class"] : "Block";
		Block block = new TypeTableFactory().CreateInstanceByName(className) as Block;
		if (block == null)
		{
			throw new Exception("Class '" + className + "' of block '" + name + "' not found!");
		}
		block.BlockId = int.Parse(_element.GetAttribute("id"));
		block.SetBlockName(name);
		block.Properties = properties;
		if (properties.Values.ContainsKey("Material"))
		{
			block.Material = BlockMaterial.GetMaterial(properties.Values["Material"]);
			if (block.Material == null)
			{
				throw new Exception("Material '" + properties.Values["Material"] + "' of block '" + name + "' not found!");
			}
		}
		if (properties.Values.ContainsKey("Shape"))
		{
			Type shapeType = Type.GetType("BlockShape" + properties.Values["Shape"]);
			if (shapeType == null)
			{
				throw new Exception("Shape '" + properties.Values["Shape"] + "' of block '" + name + "' not found!");
			}
			block.Shape = (BlockShape)Activator.CreateInstance(shapeType);
			block.Shape.Init(block);
		}
		if (properties.Values.ContainsKey("Texture"))
		{
			// One id for every side, or six ids in BlockFace order.
			string[] textures = properties.Values["Texture"].Split(',');
			if (textures.Length == 1)
			{
				block.SetTextureId2(0, int.Parse(textures[0]));
			}
			else
			{
				for (int i = 0; i < textures.Length; i++)
				{
					block.SetTextureIdForSide(0, (BlockFace)i, int.Parse(textures[i].Trim()));
				}
			}
		}
		if (properties.Values.ContainsKey("BlocksMovement") && bool.Parse(properties.Values["BlocksMovement"]))
		{
			block.BehaviorFlags |= Block.Flag2;
		}
		if (properties.Values.ContainsKey("Tag"))
		{
			block.Tags = (BlockTags)Enum.Parse(typeof(BlockTags), properties.Values["Tag"]);
		}
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("drop"))
			{
				XmlElement drop = (XmlElement)xmlNode;
				EnumDropEvent dropEvent = drop.HasAttribute("event") ? (EnumDropEvent)Enum.Parse(typeof(EnumDropEvent), drop.GetAttribute("event")) : EnumDropEvent.Destroy;
				string[] count = (drop.HasAttribute("count") ? drop.GetAttribute("count") : "1").Split(',');
				float prob = drop.HasAttribute("prob") ? GameUtils.ParseFloat(drop.GetAttribute("prob")) : 1f;
				block.AddItemToDrop(dropEvent, drop.GetAttribute("name"), int.Parse(count[0]), int.Parse(count[count.Length - 1]), prob);
			}
		}
		block.ParseProperties();
	}
}
