using UnityEngine;

/// <summary>
/// Block implementation that fills a number of blocks above it
/// </summary>
public class StackedBlock2 : Block
{
    /// <summary>
    /// Blocks filled above the base, from UpwardsCount or 1 if absent; a non-integer value makes
    /// int.Parse throw.
    /// </summary>
    private int WithLockCount;
    public override void ParseProperties()
    {
        base.ParseProperties();
        if (Properties.Values.ContainsKey("UpwardsCount"))
        {
            WithLockCount = int.Parse(Properties.Values["UpwardsCount"]);
        }
        else
        {
            WithLockCount = 1;
        }
        this.IsTerrainDecoration = true;
        this.CanDecorateOnSlopes = false;
    }
    /// <summary>
    /// Event handler for when the block is added to the chunk
    /// Handles setting up all of the blocks above the base block
    /// </summary>
    public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        //Only the base block sets up the blocks above it
        if ((_blockValue.meta & 1) == 0)
        {
            //Let the shape handle the block being added
            this.Shape.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
            //Flag the copies as upper blocks so they don't set up blocks themselves
            _blockValue.meta |= 1;
            // Base at y=10 with a count of 2 writes y=11 and y=12. x and z are made chunk-local by
            // toBlockXZ; y is used as given.
            for (int i = _blockPos.y + 1; i < _blockPos.y + this.WithLockCount + 1; i++)
            {
                //Set up the blocks above us to be padding blocks
                _chunk.SetBlockRaw(World.toBlockXZ(_blockPos.x), i, World.toBlockXZ(_blockPos.z), _blockValue);
            }
        }
    }

    /// <summary>
    /// Handles cleaning up the block when it is removed
    /// </summary>
    public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        // With no chunk passed in, it is looked up from the position; if none is found, nothing is
        // cleaned up.
        if (_chunk == null)
        {
            _chunk = (Chunk)_world.GetChunkFromWorldPos(_blockPos);
        }
        if (_chunk == null)
        {
            return;
        }
        if ((_blockValue.meta & 1) == 0)
        {
            //Base block: let the shape clean up and clear the blocks above
            this.Shape.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
            // Clears exactly the range written on add, so WithLockCount must match between the
            // two.
            for (int i = _blockPos.y + 1; i < _blockPos.y + this.WithLockCount + 1; i++)
            {
                //Set the object above us to air
                _chunk.SetBlockRaw(World.toBlockXZ(_blockPos.x), i, World.toBlockXZ(_blockPos.z), BlockValue.Air);
            }
        }
        else if (!_world.IsRemote())
        {
            //Upper block: look below for the base block and set it to air.
            //If below is not our ID, then don't delete
            for (int i = _blockPos.y - 1; i >= _blockPos.y - this.WithLockCount; i--)
            {
                if (_blockPos.y < 1)
                    break;

                // The downward scan covers at most WithLockCount blocks and stops at the first
                // block of another type, so only a matching base is removed.
                BlockValue blockValue = _world.GetBlock(_blockPos.x, i, _blockPos.z);
                if (blockValue.type != _blockValue.type)
                    break;
                //Once the base block is found, set it to air and stop
                if ((blockValue.meta & 1) == 0)
                {
                    _world.SetBlockRPC(new Vector3i(_blockPos.x, i, _blockPos.z), BlockValue.Air);
                    break;
                }
                
            }
        }
    }
    /// <summary>
    /// Handles rendering the decorations to the screen
    /// </summary>
    public override void RenderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        //Only the base block renders the decorations
        if ((_blockValue.meta & 1) == 0)
        {
            // Upper blocks skip this, so the stack is drawn once, from the base.
            this.Shape.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
        }
    }
}
