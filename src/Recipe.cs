using System.Collections.Generic;
using System.IO;

/// <summary>
/// What crafting gives (count of itemValue) from which ingredients at which grid positions, and in
/// which crafting area ("" for the crafting grid, "forge", "campfire"). Over the network items go
/// by name, since item types are numbered by each process's own item list; Init turns the names
/// read back into items.
/// </summary>
public class Recipe
{
	public ItemValue itemValue;

	public int count = 1;

	public Dictionary<Vector2i, InventoryField> ingredients = new Dictionary<Vector2i, InventoryField>();

	public string craftingArea = string.Empty;

	public bool wildcardForgeCategory;

	private string itemName;

	private Dictionary<Vector2i, string> ingredientNames = new Dictionary<Vector2i, string>();

	public Recipe()
	{
	}

	public void Init()
	{
		this.itemValue = ItemBase.GetItem(this.itemName);
		foreach (KeyValuePair<Vector2i, string> current in this.ingredientNames)
		{
			this.ingredients[current.Key] = new InventoryField(ItemBase.GetItem(current.Value), this.ingredients[current.Key].count);
		}
	}

	public void Read(BinaryReader _br)
	{
		this.itemName = _br.ReadString();
		this.count = _br.ReadInt32();
		this.craftingArea = _br.ReadString();
		this.wildcardForgeCategory = _br.ReadBoolean();
		this.ingredients.Clear();
		this.ingredientNames.Clear();
		int num = _br.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			Vector2i pos = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
			this.ingredientNames[pos] = _br.ReadString();
			this.ingredients[pos] = new InventoryField(ItemValue.None, _br.ReadInt32());
		}
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(ItemBase.list[this.itemValue.type].GetItemName(this.itemValue));
		_bw.Write(this.count);
		_bw.Write(this.craftingArea);
		_bw.Write(this.wildcardForgeCategory);
		_bw.Write(this.ingredients.Count);
		foreach (KeyValuePair<Vector2i, InventoryField> current in this.ingredients)
		{
			_bw.Write(current.Key.x);
			_bw.Write(current.Key.y);
			_bw.Write(ItemBase.list[current.Value.itemValue.type].GetItemName(current.Value.itemValue));
			_bw.Write(current.Value.count);
		}
	}
}
