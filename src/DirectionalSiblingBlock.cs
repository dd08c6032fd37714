/*
 * When removed from a chunk, this block also clears a paired sibling block beside it. With no
 * configured SiblingDirection it searches the four horizontal neighbours for a block equal to
 * SiblingBlockValue. Otherwise it rotates the configured offset by the block's rotation and clears
 * the target only if it still holds the sibling.
 */
using UnityEngine;

public class DirectionalSiblingBlock : Block
{
    /// <summary>
    /// Offset to the sibling in unrotated space, parsed from the SiblingDirection property; zero
    /// means the neighbours are searched instead.
    /// </summary>
    protected Vector3i siblingDirection = Vector3i.zero;

    public DirectionalSiblingBlock()
    {
    }

    public override void ParseProperties()
    {
        base.ParseProperties();
        if (Properties.Values.ContainsKey("SiblingDirection"))
        {
            siblingDirection = new Vector3i(GameUtils.ParseVector3(Properties.Values["SiblingDirection"]));
        }
    }

    public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockRemovedFromChunk(_world, _chunk, _blockPos, _blockValue);
        Vector3i direction = siblingDirection;
        Vector3i origin = _blockPos;
        // Neighbours are checked in the order +x, +z, -x, -z, and only the first match is cleared,
        // even when several neighbours equal the sibling.
        if (direction.Equals(Vector3i.zero))
        {
            if (_world.GetBlock(new Vector3i(_blockPos.x + 1, _blockPos.y, _blockPos.z)).Equals(SiblingBlockValue))
            {
                direction = new Vector3i(1, 0, 0);
            }
            else if (_world.GetBlock(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z + 1)).Equals(SiblingBlockValue))
            {
                direction = new Vector3i(0, 0, 1);
            }
            else if (_world.GetBlock(new Vector3i(_blockPos.x - 1, _blockPos.y, _blockPos.z)).Equals(SiblingBlockValue))
            {
                direction = new Vector3i(-1, 0, 0);
            }
            else if (_world.GetBlock(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z - 1)).Equals(SiblingBlockValue))
            {
                direction = new Vector3i(0, 0, -1);
            }
            if (!direction.Equals(Vector3i.zero))
            {
                ((World)_world).SetBlock(origin + direction, BlockValue.Air, false, true);
            }
        }
        else
        {
            // Rotation 0 turns the offset 180 degrees about the up axis, 1 by 270 and 3 by 90,
            // while 2 leaves it; for example (0,0,1) at rotation 0 becomes about (0,0,-1). Any
            // other rotation falls through unrotated.
            Vector3 rotated = direction.ToVector3();
            switch (_blockValue.Rotation)
            {
                case 0:
                    rotated = Quaternion.AngleAxis(180f, Vector3.up) * rotated;
                    break;
                case 1:
                    rotated = Quaternion.AngleAxis(270f, Vector3.up) * rotated;
                    break;
                case 2:
                    break;
                case 3:
                    rotated = Quaternion.AngleAxis(90f, Vector3.up) * rotated;
                    break;
            }
            direction = new Vector3i();
            // Rounding removes float error from the quaternion rotation so the offset lands on
            // whole cells.
            direction.RoundToInt(rotated);
            if (!direction.Equals(Vector3i.zero))
            {
                // Unlike the search branch, this branch checks that the target still holds the
                // sibling before setting it to air.
                if (_world.GetBlock(origin + direction).Equals(SiblingBlockValue))
                {
                    ((World)_world).SetBlock(origin + direction, BlockValue.Air, false, true);
                }
            }
        }
    }
}
