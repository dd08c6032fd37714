/// <summary>
/// One stack: an item and how many of it lie in a slot.
/// </summary>
public struct InventoryField
{
	public static InventoryField Empty = new InventoryField(ItemValue.None, 0);

	public static InventoryField EMPTY = InventoryField.Empty;

	public ItemValue itemValue;

	public int count;

	public InventoryField(ItemValue _itemValue, int _count)
	{
		this.itemValue = _itemValue;
		this.count = _count;
	}

	public bool IsEmpty()
	{
		return this.count < 1 || this.itemValue.Equals(ItemValue.None);
	}

	public void Clear()
	{
		this.itemValue = ItemValue.None;
		this.count = 0;
	}

	public void RemoveItem()
	{
		this.Clear();
	}

	// A stack nothing was ever put in, as a new array holds.
	public bool IsNew()
	{
		return this.itemValue.rawData == 0u && this.count == 0;
	}

	/// <summary>
	/// How many of _other this stack can still take: none unless it holds the same item, at most up
	/// to the item's StackNumber.
	/// </summary>
	public int StackTransferCount(InventoryField _other)
	{
		if (this.IsEmpty() || !this.itemValue.Equals(_other.itemValue))
		{
			return 0;
		}
		return System.Math.Max(0, System.Math.Min(_other.count, ItemBase.list[this.itemValue.type].StackNumber - this.count));
	}

	public bool MaxStackCountIncludedWithIt(int _count)
	{
		return this.count + _count <= ItemBase.list[this.itemValue.type].StackNumber;
	}

	/// <summary>
	/// Puts the whole stack into the first stack of the same item with room for all of it, else into
	/// the first empty slot. Returns the slot's index, or -1 when it fits nowhere.
	/// </summary>
	public static int AddToItemStackArray(InventoryField[] _items, InventoryField _itemStack)
	{
		for (int i = 0; i < _items.Length; i++)
		{
			if (!_items[i].IsEmpty() && _items[i].itemValue.Equals(_itemStack.itemValue) && _items[i].MaxStackCountIncludedWithIt(_itemStack.count))
			{
				_items[i].count += _itemStack.count;
				return i;
			}
		}
		for (int j = 0; j < _items.Length; j++)
		{
			if (_items[j].IsEmpty())
			{
				_items[j] = _itemStack;
				return j;
			}
		}
		return -1;
	}

	// A copy of the stacks, to change without changing these.
	public static InventoryField[] Clone(InventoryField[] _items)
	{
		return (InventoryField[])_items.Clone();
	}

	public static InventoryField[] cloneItemStackAsArray(InventoryField[] _items)
	{
		return InventoryField.cloneItemStackAsArray(_items, 0, _items.Length);
	}

	// A copy of _count stacks from _start on.
	public static InventoryField[] cloneItemStackAsArray(InventoryField[] _items, int _start, int _count)
	{
		InventoryField[] copy = new InventoryField[_count];
		System.Array.Copy(_items, _start, copy, 0, _count);
		return copy;
	}

	public static InventoryField[] ExtractTypedArrayPart(InventoryField[] _items, int _start, int _count)
	{
		return InventoryField.cloneItemStackAsArray(_items, _start, _count);
	}

	public static InventoryField[] CombineTypedArrayIntoNonTypedArray(InventoryField[] _items)
	{
		return InventoryField.Clone(_items);
	}

	public static InventoryField[] CopyItems(InventoryField[] _items)
	{
		return InventoryField.Clone(_items);
	}

	public void Read(System.IO.BinaryReader _br)
	{
		this.itemValue = new ItemValue(_br.ReadUInt32());
		this.count = _br.ReadInt32();
	}

	public void Write(System.IO.BinaryWriter _bw)
	{
		_bw.Write(this.itemValue.rawData);
		_bw.Write(this.count);
	}
}
