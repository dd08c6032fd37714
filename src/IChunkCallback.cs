/// <summary>
/// Tells a listener when a chunk is added or removed.
/// </summary>
public interface IChunkCallback
{
    void OnChunkAdded(Chunk _c);
    void OnChunkRemoved(Chunk _c);
}
