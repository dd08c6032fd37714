/// <summary>
/// Caches the blocks around a chunk, read by relative x and z and absolute y.
/// </summary>
public interface INeighborBlockCache
{
    BlockValue Get(int relx, int absy, int relz);
    IChunk GetChunk(int x, int z);
    void Init(int _bX, int _bZ);
    void Clear();
}
