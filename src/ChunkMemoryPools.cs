// The pools chunks are taken from and given back to.
public class ChunkMemoryPools
{
	public static MemoryPooledObject<Chunk> PoolChunks = new MemoryPooledObject<Chunk>(16384);

	// One save stream for each chunk the pool can hold.
	public static MemoryPooledObject<PooledMemoryStream> poolMS = new MemoryPooledObject<PooledMemoryStream>(16384);
}
