/// <summary>
/// Implements two block behaviours driven by the block's Meta byte. LightSwitchBlock treats Meta
/// bit value 2 as an on flag that its light output and editor prompt both read. In the editor, the
/// pickup action flips that bit, writes it back through SetBlockRPC and switches the LightLOD on
/// the entity's "Light" child to match. ConnectableBlock is an abstract, force-enabled,
/// non-blocking base whose state queries return Meta only for blocks sharing this block's Material,
/// and -1 otherwise.
/// </summary>
public class LightSwitchBlock : Block {
  private EntityBlockCreationData creationData;
  private UnityEngine.Vector3 lightPosition;
  private BlockActivationCommand[] lightCommands = new BlockActivationCommand[] { new BlockActivationCommand("light", "fire", true) };
  public LightSwitchBlock() { }
  public override byte GetBlockLight(BlockValue _blockValue) {
    // When bit 2 is clear the switch is off, so no light is emitted whatever the base value is.
    if ((_blockValue.Meta & 2) == 0) {
      return 0;
    }
    return base.GetBlockLight(_blockValue);
  }
  public override string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    if (_world.IsEditor()) {
      return (_blockValue.Meta & 2) == 0 ? "Switch light on" : "Switch light off";
    }
    return null;
  }
  public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player) {
    if (_world.IsEditor()) {
      IChunk chunk = _world.GetChunkSync(World.ToChunkXZ(_blockPos.x), World.ToChunkY(_blockPos.y), World.ToChunkXZ(_blockPos.z));
      if (chunk != null) {
        EntityBlockCreationData data = chunk.GetBlockEntity(_blockPos);
        EntityBlockCreationData entity = data;
        if (data != null && entity.bHasTransform) {
          // Inverts the flag and keeps the other bits: Meta 6 has the bit set, so state is 0 and
          // Meta becomes 6 & 253 = 4, while Meta 4 gives state 1 and becomes 6.
          byte state = (byte)(1 - ((_blockValue.Meta & 2) >> 1));
          _blockValue.Meta &= 253;
          _blockValue.Meta |= (byte)(state << 1);
          ((UnityEngine.Component)entity.transform.Find("Light")).GetComponent<LightLOD>().SwitchOnOff(!((_blockValue.Meta & 2) == 0));
          _world.SetBlockRPC(_blockPos, _blockValue);
          return true;
        }
      }
    }
    return false;
  }
  public override BlockActivationCommand[] GetActivationCommands(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    return lightCommands;
  }
}
public abstract class ConnectableBlock : Block {
  protected ConnectableBlock() {
    SetForceEnabled(true);
  }
  public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace) {
    return false;
  }
  public int GetConnectionState(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue) {
    // The (object) cast makes this a reference comparison of materials.
    if (Block.BlocksById[(int)_blockValue.Type].Material != (object)Material) {
      return -1;
    }
    return (int)_blockValue.Meta;
  }

  public int GetMetaState(IBlockAccess _blockAccess, int _x, int _y, int _z, BlockValue _blockValue) {
    if (Block.BlocksById[(int)_blockValue.Type].Material != (object)Material) {
      return -1;
    }
    var meta = _blockValue.Meta;
    // Values of 8 and above read as state 0, so Meta 9 gives 0 while Meta 5 gives 5.
    if (meta >= 8)
      meta = 0;
    return (int)meta;
  }

  public override int GetTickDelay() {
    if (Material.IsLiquid)
      return 40;
    return 0;
  }
}
