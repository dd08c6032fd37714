/*
 * Loot containers are read into LootContainer.lootList, keyed by id. LoadLootContainers walks the
 * root's children and hands each lootcontainer element to ParseContainer, which builds the
 * container with its entries and stores it. Item names are resolved through ItemBase.GetItem, so
 * the items must already be in ItemBase.list when this runs, or every entry fails.
 */
using System;
using System.Xml;

/// <summary>
/// Reads loot.xml: &lt;lootcontainer id="" count="min,max" size="cols,rows" sound_open="" sound_close=""&gt;
/// with &lt;item name="" count="min,max" prob=""/&gt; children. Any error aborts the load, which is logged and
/// reported as false; containers read before it stay.
/// </summary>
public class LootFromXml
{
	public static bool LoadLootContainers(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <lootcontainers> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("lootcontainer"))
				{
					LootFromXml.ParseContainer((XmlElement)xmlNode);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'loot.xml' (" + ex.Message + ")");
			Log.Error("Loading of loot containers aborted due to errors!");
			return false;
		}
		return true;
	}

	private static void ParseContainer(XmlElement _element)
	{
		LootContainer container = new LootContainer();
		// A bad id throws here and aborts this container and every container after it.
		container.id = int.Parse(_element.GetAttribute("id"));
		container.size = GameUtils.ParseVector2Int(_element.GetAttribute("size"));
		// The x of count becomes minCount and y becomes maxCount; SpawnItems draws Next(min, max +
		// 1), so "2,4" yields 2, 3 or 4 stacks.
		Vector2i count = GameUtils.ParseVector2Int(_element.GetAttribute("count"));
		container.minCount = count.x;
		container.maxCount = count.y;
		if (_element.HasAttribute("sound_open"))
		{
			container.soundOpen = _element.GetAttribute("sound_open");
		}
		if (_element.HasAttribute("sound_close"))
		{
			container.soundClose = _element.GetAttribute("sound_close");
		}
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("item"))
			{
				XmlElement item = (XmlElement)xmlNode;
				LootContainer.LootEntry entry = new LootContainer.LootEntry();
				entry.item = ItemBase.GetItem(item.GetAttribute("name"));
				// An unknown item name throws, so one misspelt entry stops the rest of the file
				// from loading.
				if (entry.item.Equals(ItemValue.None))
				{
					throw new Exception("Item '" + item.GetAttribute("name") + "' of loot container " + container.id + " not found!");
				}
				// Without a count, each drawn stack holds exactly one item.
				Vector2i itemCount = GameUtils.ParseVector2Int(item.HasAttribute("count") ? item.GetAttribute("count") : "1,1");
				entry.minCount = itemCount.x;
				entry.maxCount = itemCount.y;
				// Without prob, an entry is kept every time it is drawn.
				entry.prob = item.HasAttribute("prob") ? GameUtils.ParseFloat(item.GetAttribute("prob")) : 1f;
				container.items.Add(entry);
			}
		}
		// A later container with the same id replaces the earlier one.
		LootContainer.lootList[container.id] = container;
	}
}
