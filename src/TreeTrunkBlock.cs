/*
 * Models a tree trunk as one base block plus upwardsCount filler copies stacked above it in the
 * same chunk column, told apart by bit 1 of Meta. Adding the base registers its model and writes
 * the fillers raw. Removing the base clears the fillers, while removing a filler walks down to the
 * base and sets it to air. Placement, neighbour and change hooks run only for the base. Explosions
 * and block updates drop items and play the destroy effect, which uses ParticleOnDeath when it is
 * set.
 */
using UnityEngine;

public class TreeTrunkBlock : ShapeBlock
{
    /// <summary>
    /// Number of filler blocks above the base, read from UpwardsCount; 0 when the property is
    /// absent.
    /// </summary>
    private int upwardsCount;
    /// <summary>
    /// Particle name from ParticleOnDeath; null selects the base destroy effect.
    /// </summary>
    private string particleOnDeath;

    public TreeTrunkBlock()
    {
        fertileLevel = 1;
    }

    public override void ParseProperties()
    {
        base.ParseProperties();
        if (!(Shape is BlockShapeModelEntity))
        {
            // Any other shape is rejected during parsing with an exception naming the block id.
            throw new System.Exception("Block id " + BlockId + " needs the shape BlockShapeModelEntity");
        }
        if (Properties.Values.ContainsKey("UpwardsCount"))
        {
            // int.Parse throws on a non-numeric value.
            upwardsCount = int.Parse(Properties.Values["UpwardsCount"]);
        }
        if (Properties.Values.ContainsKey("ParticleOnDeath"))
        {
            particleOnDeath = Properties.Values["ParticleOnDeath"];
        }
        IsTerrainDecoration = true;
        CanDecorateOnSlopes = true;
    }

    public override void OnBlockPlaced(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        // Bit 1 of Meta marks a filler; this hook and the next two pass only base blocks on to the
        // base class.
        if ((_blockValue.Meta & 1) == 0)
        {
            base.OnBlockPlaced(_world, _clrIdx, _blockPos, _blockValue);
        }
    }

    public override void OnNeighborBlockChanged(GameWorld _world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue)
    {
        if ((_myBlockValue.Meta & 1) == 0)
        {
            base.OnNeighborBlockChanged(_world, _clrIdx, _myBlockPos, _myBlockValue, _blockPosThatChanged, _newNeighborBlockValue, _oldNeighborBlockValue);
        }
    }

    public override void OnBlockChanged(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _oldBlockValue, BlockValue _newBlockValue)
    {
        if ((_newBlockValue.Meta & 1) == 0)
        {
            base.OnBlockChanged(_world, _clrIdx, _blockPos, _oldBlockValue, _newBlockValue);
        }
    }

    /// <summary>
    /// Left empty, so light changes never affect a trunk.
    /// </summary>
    public override void ValidateLight(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
    }

    public override bool CanPlaceAt(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        // Placement is rejected if any trunk block, base or filler, lies in the 7 by 7 square
        // centred here at the same height; a trunk at x+3, z-3 blocks it, while one at x+4 does
        // not.
        for (int x = _blockPos.x - 3; x <= _blockPos.x + 3; x++)
        {
            for (int z = _blockPos.z - 3; z <= _blockPos.z + 3; z++)
            {
                BlockValue blockValue = _world.GetBlock(_clrIdx, new Vector3i(x, _blockPos.y, z));
                if (Block.BlocksById[blockValue.Type] is TreeTrunkBlock)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        if ((_blockValue.Meta & 1) == 0)
        {
            // Order matters: the shape is added with the unmarked value, then bit 1 is set so
            // every copy written above is a filler.
            Shape.OnBlockAdded(world, _chunk, _blockPos, _blockValue);
            _blockValue.Meta |= 1;
            // With upwardsCount 3 and the base at y 10, fillers go to y 11, 12 and 13.
            for (int y = _blockPos.y + 1; y < _blockPos.y + upwardsCount + 1; y++)
            {
                // X and Z are converted to chunk-local coordinates with World.ToBlockXZ; y is used
                // as given.
                _chunk.SetBlockRaw(World.ToBlockXZ(_blockPos.x), y, World.ToBlockXZ(_blockPos.z), _blockValue);
            }
        }
    }

    public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        // Removal here is never treated as an explosion, so no items drop.
        RemoveTrunk(_world, _chunk, _blockPos, _blockValue, Entity2.InvalidEntityId, false);
    }

    private void RemoveTrunk(GameWorld world, Chunk chunk, Vector3i blockPos, BlockValue blockValue, int entityId, bool isExplosion)
    {
        // Explosion callers pass no chunk, so it is looked up from the position; a missing chunk
        // ends the call before anything drops.
        if (chunk == null)
        {
            chunk = (Chunk)world.GetChunkFromWorldPos(blockPos);
        }
        if (chunk == null)
        {
            return;
        }
        // Items and the destroy effect come before the column is cleared, using the value passed
        // in.
        if (isExplosion)
        {
            Vector3i pos = blockPos;
            DropTrunkItems(world, pos, blockValue, entityId);
            float lightValue = world.GetLightBrightness(pos);
            OnBlockDestroyedEffect(world, blockValue, pos, lightValue, GetTextureColor(blockValue, BlockFace.Top), entityId);
        }
        if ((blockValue.Meta & 1) == 0)
        {
            Shape.OnBlockRemoved(world, chunk, blockPos, blockValue);
            // Clears the same y range that OnBlockAddedToChunk filled.
            for (int y = blockPos.y + 1; y < blockPos.y + upwardsCount + 1; y++)
            {
                chunk.SetBlockRaw(World.ToBlockXZ(blockPos.x), y, World.ToBlockXZ(blockPos.z), BlockValue.Air);
            }
        }
        else
        {
            // On a remote world, removing a filler does not reach the base.
            if (world.IsRemote())
            {
                return;
            }
            // Walks down at most upwardsCount cells while the type matches, and sets the first
            // unmarked block, the base, to air through SetBlockRPC; nothing is walked when
            // blockPos.y is 0.
            for (int y = blockPos.y - 1; y >= blockPos.y - upwardsCount && blockPos.y >= 1; y--)
            {
                BlockValue below = world.GetBlock(blockPos.x, y, blockPos.z);
                if (below.Type != blockValue.Type)
                {
                    break;
                }
                if ((below.Meta & 1) == 0)
                {
                    world.SetBlockRPC(new Vector3i(blockPos.x, y, blockPos.z), BlockValue.Air);
                    break;
                }
            }
        }
    }

    private void DropTrunkItems(GameWorld world, Vector3i blockPos, BlockValue blockValue, int entityId)
    {
        // Drops are looked up through BlocksById for the value's own type with
        // EnumDropEvent.Destroy.
        Block.BlocksById[blockValue.Type].DropItems(world, blockValue, EnumDropEvent.Destroy, 1f, World.blockToTransformPos(blockPos), new Vector3(0.5f, 0f, 0.5f), 0f, entityId, true);
    }

    public override void OnExplosionDamage(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _playerThatStartedExpl)
    {
        // Passes null so RemoveTrunk looks up the chunk itself, and true so items drop before the
        // column is cleared.
        RemoveTrunk(_world, null, _blockPos, _blockValue, _playerThatStartedExpl, true);
    }

    public override void OnBlockUpdated(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
    {
        float lightValue = _world.GetLightBrightness(_blockPos);
        // Plays the destroy effect and drops items without removing any block or naming an entity.
        OnBlockDestroyedEffect(_world, _blockValue, _blockPos, lightValue, GetTextureColor(_blockValue, BlockFace.Top), Entity2.InvalidEntityId);
        DropTrunkItems(_world, _blockPos, _blockValue, Entity2.InvalidEntityId);
    }

    public override void OnBlockDestroyedEffect(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, float _lightValue, Color _color, int _entityIdThatCaused)
    {
        // Without ParticleOnDeath the base effect is used; otherwise a trunkbreaks sound is sent
        // by RPC to all, and the named particle spawns half a block above the block's transform
        // position.
        if (particleOnDeath == null)
        {
            base.OnBlockDestroyedEffect(_world, _blockValue, _blockPos, _lightValue, _color, _entityIdThatCaused);
            return;
        }
        _world.GetGameManager().GetRPCNetworkView().RPC("RPC_PlaySoundAtPosition", RPCMode.All, new object[] { _blockPos.ToVector3(), "trunkbreaks", 0, 100 });
        _world.GetGameManager().SpawnParticleEffect(new ParticleEffect(particleOnDeath, World.blockToTransformPos(_blockPos) + new Vector3(0f, 0.5f, 0f), _lightValue, _color, Material.SurfaceCategory + "destroy", (Transform)null, true), false, _entityIdThatCaused);
    }

    public override bool IsSolidForPlacement()
    {
        return false;
    }
}
