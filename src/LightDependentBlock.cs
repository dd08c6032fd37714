/// <summary>
/// Needs fertile ground below and enough light. Placement and every neighbour change rerun
/// ValidateLight, which destroys the block with maximum damage once IsPickable fails.
/// </summary>
public class LightDependentBlock : Block
{
    /// <summary>
    /// Required light level; 0 skips the light test and leaves only the ground check.
    /// </summary>
    protected int lightLevel = 8;

    public LightDependentBlock()
    {
        SetForceEnabled(true);
    }

    public override bool CanPlaceAt(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        return base.CanPlaceAt(_world, _clrIdx, _blockPos, _blockValue) && IsValidGround(_blockValue, _world.GetBlock(_clrIdx, _blockPos.x, _blockPos.y - 1, _blockPos.z).Type);
    }

    public virtual bool IsValidGround(BlockValue _blockValue, int _dirtBlockId)
    {
        // Ground is valid only when its material has a FertileLevel above zero.
        return Block.BlocksById[_dirtBlockId].Material.FertileLevel > 0;
    }

    public override void OnNeighborBlockChanged(GameWorld _world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue)
    {
        base.OnNeighborBlockChanged(_world, _clrIdx, _myBlockPos, _myBlockValue, _blockPosThatChanged, _newNeighborBlockValue, _oldNeighborBlockValue);
        ValidateLight(_world, _clrIdx, _myBlockPos, _myBlockValue);
    }

    public override void OnBlockPlaced(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        ValidateLight(_world, _clrIdx, _blockPos, _blockValue);
    }

    public virtual void ValidateLight(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        if (!IsPickable(_world, _clrIdx, _blockPos, _blockValue))
        {
            // Subclasses replace this: DarkBlock swaps in air, and TreeTrunkBlock does nothing.
            DamageBlock(_world, _clrIdx, _blockPos, _blockValue, BlockConstants.MaxDamage, Entity2.InvalidEntityId);
        }
    }

    public override bool IsPickable(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        // Light passes if this cell or the one above reaches lightLevel, or if the cell sees the
        // sky; with level 8, light 7 here and 8 above passes. The ground check must pass in every
        // case.
        return (lightLevel == 0 || _world.GetBlockLightValue(_blockPos) >= lightLevel || _world.GetBlockLightValue(_blockPos + Vector3i.up) >= lightLevel || _world.CanBlockSeeTheSky(_blockPos.x, _blockPos.y, _blockPos.z)) && IsValidGround(_blockValue, _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z).Type);
    }
}
