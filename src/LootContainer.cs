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
