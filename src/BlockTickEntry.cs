// A block update that BlockTicker has scheduled: the block id expected at pos, and the world time it is due. Two
// entries for the same place and block are the same update.
public class BlockTickEntry
{
	private static long nextEntryId;

	public Vector3i pos;

	public int blockId;

	public ulong scheduledTime;

	// Orders entries due at the same time by when they were made.
	public long entryId;

	public BlockTickEntry(Vector3i _pos, int _blockId)
	{
		this.pos = _pos;
		this.blockId = _blockId;
		this.entryId = BlockTickEntry.nextEntryId++;
	}

	public void SetScheduledTime(ulong _time)
	{
		this.scheduledTime = _time;
	}

	public override bool Equals(object _obj)
	{
		BlockTickEntry blockTickEntry = _obj as BlockTickEntry;
		return blockTickEntry != null && blockTickEntry.pos.Equals(this.pos) && blockTickEntry.blockId == this.blockId;
	}

	public override int GetHashCode()
	{
		return this.pos.GetHashCode() * 31 + this.blockId;
	}
}
