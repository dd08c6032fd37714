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

	// The tool the crafting area needs for it (a campfire's utensil), ItemValue.None for none, and how long it
	// takes in seconds.
	public ItemValue craftingTool = ItemValue.None;

	public float craftingTime;

	// The text (a localization key) shown when the recipe is picked, null for none.
	public string tooltip;

	private string itemName;

	private Dictionary<Vector2i, string> ingredientNames = new Dictionary<Vector2i, string>();

	public Recipe()
	{
	}

	// The name of the item it makes.
	public string GetName()
	{
		return ItemBase.list[this.itemValue.type].GetItemName(this.itemValue);
	}

	/// <summary>
	/// Whether items of these counts (by item) hold every ingredient.
	/// </summary>
	public bool CanBeCraftedWith(Dictionary<ItemValue, int> _items)
	{
		Dictionary<ItemValue, int> needed = new Dictionary<ItemValue, int>();
		foreach (InventoryField ingredient in this.ingredients.Values)
		{
			int count;
			needed.TryGetValue(ingredient.itemValue, out count);
			needed[ingredient.itemValue] = count + ingredient.count;
		}
		foreach (KeyValuePair<ItemValue, int> current in needed)
		{
			int have;
			if (!_items.TryGetValue(current.Key, out have) || have < current.Value)
			{
				return false;
			}
		}
		return true;
	}

	// How many times the stacks hold the ingredients; the stacks stay as they are.
	public int CanCraft(InventoryField[] _items)
	{
		return this.RemoveRecipeFromItemStack(InventoryField.Clone(_items), int.MaxValue);
	}

	public void Init()
	{
		this.itemValue = ItemBase.GetItem(this.itemName);
		foreach (KeyValuePair<Vector2i, string> current in this.ingredientNames)
		{
			this.ingredients[current.Key] = new InventoryField(ItemBase.GetItem(current.Value), this.ingredients[current.Key].count);
		}
	}

	/// <summary>
	/// Takes the ingredients of up to _count batches from the stacks, wherever they lie in them, and
	/// tells how many batches it took.
	/// </summary>
	public int RemoveRecipeFromItemStack(InventoryField[] _items, int _count)
	{
		for (int batch = 0; batch < _count; batch++)
		{
			foreach (InventoryField ingredient in this.ingredients.Values)
			{
				int have = 0;
				for (int i = 0; i < _items.Length; i++)
				{
					if (!_items[i].IsEmpty() && _items[i].itemValue.type == ingredient.itemValue.type)
					{
						have += _items[i].count;
					}
				}
				if (have < ingredient.count)
				{
					return batch;
				}
			}
			foreach (InventoryField ingredient in this.ingredients.Values)
			{
				int left = ingredient.count;
				for (int i = 0; i < _items.Length && left > 0; i++)
				{
					if (!_items[i].IsEmpty() && _items[i].itemValue.type == ingredient.itemValue.type)
					{
						int take = System.Math.Min(left, _items[i].count);
						_items[i].count -= take;
						left -= take;
						if (_items[i].count == 0)
						{
							_items[i].Clear();
						}
					}
				}
			}
		}
		return _count;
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
