/// <summary>
/// A crossing block that blocks movement at step height 1 and needs a solid block below it. On
/// pickup, its Damage records how far its id lies past the sibling type. When something falls
/// through it, it damages itself, using the next id's value while that id shares the same sibling.
/// </summary>
public class GrowingBlock : CrossingBlock
{
    public GrowingBlock()
    {
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return true;
    }

    public override float GetStepHeight(BlockValue _blockValue, BlockFace crossingFace)
    {
        return 1f;
    }

    public override bool CanPlaceAt(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        // The block directly below must have a solid shape, looked up through BlocksById.
        return base.CanPlaceAt(_world, _clrIdx, _blockPos, _blockValue) && Block.BlocksById[_world.GetBlock(_clrIdx, _blockPos - Vector3i.up).Type].Shape.IsSolid;
    }

    public override BlockValue GetPickupResult(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
    {
        // Damage stores how many ids this block lies past its sibling type; for example, type 105
        // with sibling 100 gives 5.
        _blockValue.Damage = (byte)(_blockValue.Type - SiblingBlockValue.Type);
        return _blockValue;
    }

    public override bool CanFallThrough(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 _targetEntity)
    {
        // The damage field is set before the base check: Damage 0 gives (6-0+1)*5 = 35, and Damage
        // 6 gives 5.
        damage = (6 - _blockValue.Damage + 1) * 5;
        if (!base.CanFallThrough(_world, _x, _y, _z, _blockValue, _targetEntity))
        {
            return false;
        }
        int damagePoints = BlockConstants.MaxDamage;
        // Below Damage 5 the hit is one point, using the next id only if that block has the same
        // sibling type; from 5 upward the hit is BlockConstants.MaxDamage.
        if (_blockValue.Damage < 5)
        {
            if (Block.BlocksById[_blockValue.Type + 1].SiblingBlockValue.Type == SiblingBlockValue.Type)
            {
                _blockValue.Type++;
            }
            damagePoints = 1;
        }
        // Always uses cluster 0 and returns true once the base check allows falling through.
        DamageBlock(_world, 0, new Vector3i(_x, _y, _z), _blockValue, damagePoints, _targetEntity != null ? _targetEntity.EntityId : Entity2.InvalidEntityId);
        return true;
    }
}
