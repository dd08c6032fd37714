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

	private InventoryField[] slots;
}
