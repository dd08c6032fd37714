/// <summary>
/// An object that a pool can reset for reuse or clean up.
/// </summary>
public interface IMemoryPoolableObject
{
    void Reset();

    void Cleanup();
}
