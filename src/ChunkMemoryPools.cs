// The pools chunks are taken from and given back to.
public class ChunkMemoryPools
{
	public static MemoryPooledObject<Chunk> PoolChunks = new MemoryPooledObject<Chunk>(16384);
}
