// The pools chunks are taken from and given back to.
public class ChunkMemoryPools
{
	// How many pooled objects are in use, of how many made.
	public static string GetDebugInfo()
	{
		return "Pools: chunks " + ChunkMemoryPools.PoolChunks.GetDebugInfo() + ", streams " + ChunkMemoryPools.poolMS.GetDebugInfo();
	}

	public static MemoryPooledObject<Chunk> PoolChunks = new MemoryPooledObject<Chunk>(16384);

	// One save stream for each chunk the pool can hold.
	public static MemoryPooledObject<PooledMemoryStream> poolMS = new MemoryPooledObject<PooledMemoryStream>(16384);
}
