/// <summary>
/// The item slots an entity carries besides its belt.
/// </summary>
public class Bag
{
	public const int DefaultSize = 32;

	public Bag(int _size)
	{
		this.slots = new InventoryField[_size];
		for (int i = 0; i < _size; i++)
		{
			this.slots[i] = InventoryField.Empty;
		}
	}

	public InventoryField[] GetSlots()
	{
		return this.slots;
	}

	public int GetItemCount(ItemValue _itemValue)
	{
		int count = 0;
		for (int i = 0; i < this.slots.Length; i++)
		{
			if (this.slots[i].itemValue.type == _itemValue.type)
			{
				count += this.slots[i].count;
			}
		}
		return count;
	}

	/// <summary>
	/// The bag window's grid shows the bag (joined in GameManager.spawnLocalPlayer): its changes are the bag's.
	/// </summary>
	public void AddChangeListener(IInvGridChangedListener _listener)
	{
		NGUIWindowManager.Instance.NGuiUpperBackpack.GetComponent<NGuiInvGrid>().AddChangeListener(_listener);
	}

	private InventoryField[] slots;
}
