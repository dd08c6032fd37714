/// <summary>
/// A still liquid that turns back into its moving variant and schedules it for an update. This
/// happens when a neighbour changes to a block type that is neither this block nor the moving
/// liquid.
/// </summary>
public class LiquidSpillBlock : ConnectableBlock
{
    private BlockValue movingBlockValue;

    public LiquidSpillBlock()
    {
        SetForceEnabled(false);
    }

    public override void ResolveSiblingBlock()
    {
        base.ResolveSiblingBlock();
        if (Properties.Values.ContainsKey("LiquidMoving"))
        {
            movingBlockValue = ItemBase.GetItem(Properties.Values["LiquidMoving"]).ToBlockValue();
        }
        else
        {
            movingBlockValue = BlockValue.Air;
        }
    }

    public override void OnNeighborBlockChanged(GameWorld _world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue)
    {
        base.OnNeighborBlockChanged(_world, _clrIdx, _myBlockPos, _myBlockValue, _blockPosThatChanged, _newNeighborBlockValue, _oldNeighborBlockValue);
        // Meta-only changes, and neighbours that become this block or the moving liquid, leave it
        // still.
        if (_oldNeighborBlockValue.Type != _newNeighborBlockValue.Type && _myBlockValue.Type == BlockId && _newNeighborBlockValue.Type != BlockId && _newNeighborBlockValue.Type != movingBlockValue.Type)
        {
            MakeMoving(_world, _clrIdx, _myBlockPos);
        }
    }

    private void MakeMoving(GameWorld world, int clrIdx, Vector3i pos)
    {
        int meta = world.GetBlock(clrIdx, pos).Meta;
        // The current Meta is copied onto the shared movingBlockValue before it is written and
        // scheduled.
        movingBlockValue.Meta = (byte)meta;
        world.SetBlockRPC(clrIdx, pos, movingBlockValue);
        world.GetWBT().AddScheduledBlockUpdate(clrIdx, pos, movingBlockValue.Type, GetTickDelay());
    }
}
