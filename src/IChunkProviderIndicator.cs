/// <summary>
/// Reports the key of the next chunk to provide, as a long.
/// </summary>
public interface IChunkProviderIndicator
{
    long GetNextChunkToProvide();
}
