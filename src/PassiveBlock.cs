/// <summary>
/// A block whose chunk add and remove hooks do nothing, skipping the base Block behaviour for both.
/// </summary>
public class PassiveBlock : Block
{
    public PassiveBlock()
    {
    }

    public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
    }

    public override void OnBlockRemovedFromChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
    }
}
