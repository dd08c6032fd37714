/*
 * Resolves class names to new instances and defines several small block types.
 * CreateInstanceByName first tries the runtime's own type lookup, then falls back to a
 * subclass-supplied table of alternating Type and encoded-name entries. Each block type overrides
 * a few Block hooks: a hanging plant whose Meta counts down away from liquid and resets to 7 near
 * it, a container that keeps a TileEntityForge in step with its chunk and ties light and particles
 * to a nonzero Meta, a thorn block that hurts whatever falls through, a bounce pad, and a ticking
 * block.
 */
using System;
using System.Collections.Generic;

public abstract class NamedInstanceFactory {
  /// <summary>
  /// Returns a flat array in which each even index holds a Type and the next odd index holds that
  /// type's name as encoded chars.
  /// </summary>
  protected abstract object[] getTable();

  protected NamedInstanceFactory() {
  }
  public object CreateInstanceByName(string _className) {
    Type type = Type.GetType(_className);
    if ((object)type != null) {
      return Activator.CreateInstance(type);
    }
    object[] table = getTable();
    // Pairs are scanned in order, and the first decoded name equal to _className wins, compared
    // case-sensitively; in an odd-length table the trailing element is never read.
    for (int i = 0; i < table.Length / 2; i++) {
      if (_className.Equals(GameUtils.DecodeBase64CharsXor((char[])table[i * 2 + 1]))) {
        try {
          return Activator.CreateInstance((Type)table[i * 2]);
        } catch (Exception e) {
          throw new Exception("Class '" + GameUtils.DecodeBase64CharsXor((char[])table[i * 2 + 1]) + "' not found! Msg: " + e.Message);
        }
      }
    }
    return null;
  }
}
public class HangingPlantBlock : Block {

  public HangingPlantBlock() {
    SetForceEnabled(true);
  }
  public override void OnBlockPlaced(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue) {
    BlockValue current = _world.GetBlock(_clrIdx, _blockPos);
    // Near liquid the plant is pinned at Meta 7 with Meta2 set to 1; the check skips the write
    // when Meta is already 7.
    if (this.IsNearLiquid(_world, _blockPos.x, _blockPos.y, _blockPos.z)) {
      if (current.Meta != 7) {
        current.Meta = 7;
        current.Meta2 = 1;
        _world.SetBlockRPC(_clrIdx, _blockPos, current);
      }
    } else if (current.Meta > 0) {
      current.Meta--;
      current.Meta2 = 0;
      _world.SetBlockRPC(_clrIdx, _blockPos, current);
    } else if (!this.HasPlantAbove(_world, _blockPos.x, _blockPos.y, _blockPos.z)) {
      this.RevertToSibling(_world, _blockPos);
    }
  }
  public override void CheckFalling(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 entity) {
    base.CheckFalling(_world, _x, _y, _z, _blockValue, entity);
    // Next(10) returns 0 to 9, so about one call in ten reverts the block after the base fall
    // check.
    if (_world.GetRand().Next(10) == 0) {
      this.RevertToSibling(_world, new Vector3i(_x, _y, _z));
    }
  }
  private bool HasPlantAbove(GameWorld _world, int _x, int _y, int _z) {
    const int range = 0;
    for (int x = _x - range; x <= _x + range; x++) {
      for (int z = _z - range; z <= _z + range; z++) {
        if (BlocksById[_world.GetBlock(x, _y + 1, z).Type].HasTag(BlockTags.GrowablePlant)) {
          return true;
        }
      }
    }
    return false;
  }
  private bool IsNearLiquid(GameWorld _world, int _x, int _y, int _z) {
    // Scans a 9 by 2 by 9 box: x and z within 4 of the block, on the block's own layer and the one
    // above. That is 162 cells, and the scan stops at the first liquid.
    for (int x = _x - 4; x <= _x + 4; x++) {
      for (int y = _y; y <= _y + 1; y++) {
        for (int z = _z - 4; z <= _z + 4; z++) {
          if (BlocksById[_world.GetBlock(x, y, z).Type].Material.IsLiquid) {
            return true;
          }
        }
      }
    }
    return false;
  }
  private void RevertToSibling(GameWorld _world, Vector3i _pos) {
    _world.SetBlockRPC(_pos, SiblingBlockValue);
  }
  public override void OnNeighborBlockChanged(GameWorld _world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue) {
    base.OnNeighborBlockChanged(_world, _clrIdx, _myBlockPos, _myBlockValue, _blockPosThatChanged, _newNeighborBlockValue, _oldNeighborBlockValue);
    int aboveType = _world.GetBlock(_clrIdx, _myBlockPos + Vector3i.up).Type;
    // Air above (type 0) is ignored; any other block whose material is not plantable reverts this
    // plant.
    if (aboveType != 0 && !BlocksById[aboveType].Material.IsPlantable) {
      this.RevertToSibling(_world, _myBlockPos);
    }
  }
}
public class LootContainerBlock : BlockContainer {
  public bool IsOpen;
  protected int lootList;
  private BlockActivationCommand[] openCommands = new BlockActivationCommand[1] {new BlockActivationCommand("open", "fire", true)};
  public LootContainerBlock() {
  }
  public override void OnPlayerStep(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea) {
  }
  public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue) {
    base.OnBlockAddedToChunk(world, _chunk, _blockPos, _blockValue);
    // Each placement into a chunk gets its own tile entity at the chunk-local position, which
    // OnBlockRemovedFromChunk removes at that same position.
    TileEntityForge tileEntity = new TileEntityForge(_chunk);
    tileEntity.localChunkPos = World.toBlock(_blockPos);
    _chunk.AddTileEntity(tileEntity);
  }
  public override void OnBlockRemovedFromChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue) {
    base.OnBlockRemovedFromChunk(world, _chunk, _blockPos, _blockValue);
    _chunk.RemoveTileEntityAt<TileEntityForge>(world, World.toBlock(_blockPos));
  }
  public override byte GetBlockLight(BlockValue _blockValue) {
    return (byte)((int)_blockValue.Meta == 0 ? 0 : 15);
  }
  public override void OnBlockChanged(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _oldBlockValue, BlockValue _newBlockValue) {
    base.OnBlockChanged(_world, _clrIdx, _blockPos, _oldBlockValue, _newBlockValue);
    this.checkParticles(_world, _clrIdx, _blockPos, _newBlockValue);
  }
  public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player) {
    TileEntityForge tileEntity = (TileEntityForge)_world.GetTileEntity(_blockPos);
    if (tileEntity == null) {
      return false;
    }
    _player.AimingGun = false;
    Vector3i worldPos = tileEntity.ToWorldPos();
    // Rather than picking anything up, this asks the game manager to lock the tile entity for this
    // player, using its world position; true is returned as soon as the request is made.
    _world.GetGameManager().TELockServer(worldPos.x, worldPos.y, worldPos.z, tileEntity.entityId, _player.EntityId);
    return true;
  }
  protected override void checkParticles(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue) {
    bool hasEffect = _world.GetGameManager().HasBlockParticleEffect(_blockPos);
    // The effect is added only when missing and removed only when present, so repeated calls with
    // the same Meta change nothing.
    if ((int)_blockValue.Meta != 0 && !hasEffect) {
      addParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
    } else if ((int)_blockValue.Meta == 0 && hasEffect) {
      removeParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
    }
  }
  public override string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    return "Press <{0}> to use";
  }
  public override bool TryExecuteActivation(int _indexInBlockActivationCommands, GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player) {
    int index = _indexInBlockActivationCommands;
    if (index != 0) {
    } else {
      return this.TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
    }
    return false;
  }

  public override BlockActivationCommand[] GetActivationCommands(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    return openCommands;
  }
}
public class ThornBlock : Block {
  public ThornBlock() {
  }
  public override void CollectBlockBounds(BlockValue _blockValue, int _x, int _y, int _z, float _distortedY, List<UnityEngine.Bounds> _result) {
    // Shrinks the sides and the top by 1/16. For a block at (2,5,7), the box spans 2.0625 to
    // 2.9375 in x, 5 to 5.9375 in y, and 7.0625 to 7.9375 in z.
    const float inset = 0.0625f;
    _result.Add(BoundsUtils.FromMinMax(_x + inset, _y, _z + inset, _x + 1 - inset, _y + 1 - inset, _z + 1 - inset));
  }
  public override IList<UnityEngine.Bounds> GetCollisionBounds(BlockValue _blockValue, UnityEngine.Vector3 _blockPos) {
    // The result is a shared static list that each call clears and refills, so callers must use it
    // before the next call. The float position is truncated to int.
    Block.staticList_IntersectRayWithBlockList.Clear();
    this.CollectBlockBounds(_blockValue, (int)_blockPos.x, (int)_blockPos.y, (int)_blockPos.z, 0, Block.staticList_IntersectRayWithBlockList);
    return Block.staticList_IntersectRayWithBlockList;
  }
  public override bool CanFallThrough(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 _e) {
    // Each call costs 5 health, clamped at 0 (health 3 becomes 0), and the entity is always let
    // through.
    _e.Health = UnityEngine.Mathf.Max(_e.Health - 5, 0);
    return true;
  }
}
public class BouncePadBlock : Block {
  public BouncePadBlock() {
  }
  public override void CheckFalling(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 entity) {
    entity.Motion.y = 3;
  }
  public override BlockFace GetFrontFace() {
    return BlockFace.Top;
  }
}
public class OpaqueBlock : Block {
  public OpaqueBlock() {
  }
  public override bool IsTicking() {
    return true;
  }
}
