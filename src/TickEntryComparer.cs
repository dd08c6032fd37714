using System.Collections;

// Orders BlockTicker's queue: the update due first comes first, and of those due together the one scheduled first.
public class TickEntryComparer : IComparer
{
	public int Compare(object _a, object _b)
	{
		BlockTickEntry blockTickEntry = (BlockTickEntry)_a;
		BlockTickEntry blockTickEntry2 = (BlockTickEntry)_b;
		if (blockTickEntry.scheduledTime != blockTickEntry2.scheduledTime)
		{
			return (blockTickEntry.scheduledTime < blockTickEntry2.scheduledTime) ? -1 : 1;
		}
		return blockTickEntry.entryId.CompareTo(blockTickEntry2.entryId);
	}
}
