using System.Collections.Generic;

/// <summary>
/// A kind of loot container, by id in lootList: its grid size (columns, rows), the sounds of opening and
/// closing it, how many stacks it is filled with and the items it may hold.
/// </summary>
public class LootContainer
{
	public static Dictionary<int, LootContainer> lootList = new Dictionary<int, LootContainer>();

	public int id;

	public Vector2i size;

	public string soundOpen;

	public string soundClose;

	public int minCount;

	public int maxCount;

	public List<LootContainer.LootEntry> items = new List<LootContainer.LootEntry>();

	public static void InitStatic()
	{
		LootContainer.lootList.Clear();
	}

	public static void Cleanup()
	{
		LootContainer.lootList.Clear();
	}

	/// <summary>
	/// Fills the slots with minCount to maxCount stacks, each of an entry drawn at random and kept with its
	/// probability (a bounded number of draws).
	/// </summary>
	public void SpawnItems(InventoryField[] _items, System.Random _rand)
	{
		int count = System.Math.Min(_rand.Next(this.minCount, this.maxCount + 1), _items.Length);
		int slot = 0;
		for (int i = 0; i < count * 20 && slot < count && this.items.Count > 0; i++)
		{
			LootContainer.LootEntry entry = this.items[_rand.Next(this.items.Count)];
			if (_rand.NextDouble() < entry.prob)
			{
				_items[slot++] = new InventoryField(entry.item, _rand.Next(entry.minCount, entry.maxCount + 1));
			}
		}
	}

	/// <summary>
	/// An item the container may hold: between minCount and maxCount of it, with probability prob.
	/// </summary>
	public class LootEntry
	{
		public ItemValue item;

		public int minCount;

		public int maxCount;

		public float prob;
	}
}
