/*
 * Keeps a named group of item values in a flat list laid out as a grid with a given column count,
 * read from and written to an XML file in the Data/Config/Groups folder. FromXml places each item
 * element into a slot, ToXml writes the slots back with col and row only where needed, and bDirty
 * tracks unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
public class GroupBlock
{
	/// <summary>
	/// Only the column count is kept; slot index i sits at column i % cols and row i / cols.
	/// </summary>
	public GroupBlock(string _name, string _filename, int _col, int _row)
	{
		this.name = _name;
		this.filename = _filename;
		this.bDirty = true;
		this.cols = _col;
	}

	/// <summary>
	/// Pads the list with ItemValue.None so any index is valid, then sets that slot.
	/// </summary>
	public void AddBlock(ItemValue _itemValue, int _index)
	{
		while (this.items.Count <= _index)
		{
			this.items.Add(ItemValue.None);
		}
		this.items[_index] = _itemValue;
		this.bDirty = true;
	}

	public static GroupBlock FromXml(string _filename, int _col, int _row)
	{
		XmlElement xmlData = new XmlLoader(GameUtils.GetRelativePath("Data/Config/Groups"), _filename).document.DocumentElement;
		if (!xmlData.HasAttribute("name"))
		{
			throw new Exception("Parsing block group xml, group has no name");
		}
		GroupBlock groupBlock = new GroupBlock(xmlData.GetAttribute("name"), _filename, _col, _row);
		// Slot cursor: an item without col goes to the slot after the previous item.
		int grp_col = 0;
		foreach (object obj in xmlData.ChildNodes)
		{
			XmlNode xmlNode = (XmlNode)obj;
			ItemValue block = ItemValue.None;
			XmlElement xmlElement = null;
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("item"))
			{
				xmlElement = (XmlElement)xmlNode;
				if (!xmlElement.HasAttribute("name"))
				{
					throw new Exception(string.Concat(new string[]
					{
						"Parsing block group '",
						groupBlock.name,
						"' xml. '",
						"\u0014\u000E\u000E\u0006\u0006\u0006",
						"' with no name attribute found"
					}));
				}
				string attribute = xmlElement.GetAttribute("name");
				block = ItemBase.GetItem(attribute);
				block.meta = ItemBase.list[block.type].GetInitialMetadata(block);
			}
			// Only item elements set block, so xmlElement is never null past this check.
			if (!block.Equals(ItemValue.None))
			{
				if (xmlElement.HasAttribute("col"))
				{
					// With _col 8, col 3 and row 2 give slot 3 + 2 * 8 = 19, and a following item
					// without col lands in slot 20; row is read only when col is present.
					grp_col = int.Parse(xmlElement.GetAttribute("col")) % _col;
					if (xmlElement.HasAttribute("row"))
					{
						grp_col += int.Parse(xmlElement.GetAttribute("row")) * _col;
					}
				}
				while (groupBlock.items.Count <= grp_col)
				{
					groupBlock.items.Add(ItemValue.None);
				}
				List<ItemValue> grp = groupBlock.items;
				int col = grp_col;
				grp_col = col + 1;
				grp[col] = block;
			}
		}
		// A freshly loaded group matches its file, so it starts clean.
		groupBlock.bDirty = false;
		return groupBlock;
	}

	public void SaveToFile()
	{
		try
		{
			StreamWriter                    streamWriter = new StreamWriter(GameUtils.GetRelativePath("Data/Config/Groups") + "/" + this.filename);
			streamWriter.WriteLine(this.ToXml());
			streamWriter.Close();
			// Reached only after a successful write, so on failure the group stays dirty and the
			// error is just logged.
			this.bDirty = false;
		}
		catch (Exception message)
		{
			Log.Error(message.ToString());
		}
	}

	public string ToXml()
	{
		string text = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
		text = text + "<group name=\"" + this.name + "\">\n";
		// num is the slot right after the last written item; an item in that slot omits col and
		// row because FromXml's cursor reaches it anyway. With cols 8 and items in slots 0, 1 and
		// 19, only slot 19 gets col="3" row="2".
		int num = 0;
		for (int i = 0; i < this.items.Count; i++)
		{
			ItemValue itemValue = this.items[i];
			if (!itemValue.Equals(ItemValue.None))
			{
				text += "    <item ";
				string                                string2 = text;
				text = string2 + "name=\"" + ItemBase.list[this.items[i].type].GetItemName(this.items[i]) + "\"" + ((i != num) ? string.Concat(new object[]
				{
					" col=\"",
					i % this.cols,
					"\" row=\"",
					i / this.cols,
					"\""
				}) : string.Empty) + "/>\n";
				num = i + 1;
			}
		}
		text += "</group>\n";
		return text;
	}

	public string name;

	public string filename;

	public bool bDirty;

	public List<ItemValue> items = new List<ItemValue>();

	private int cols;
}
