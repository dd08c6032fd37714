/*
 * Defines a harvestable plant column, a damage descriptor, two neighbour-reactive blocks, and the
 * name table used by NamedInstanceFactory. PickupPlantBlock keeps the Meta of every block in a
 * vertical run of itself equal to the run's height. It then uses that Meta as the harvest count
 * when the player picks a block up into the bag and belt. SupportDependentBlock turns to air when
 * the block beneath stops being solid. WoodDoorBlock redirects a door's upper half to the block
 * below before reading its secure tile entity. TypeTableFactory supplies the Type and encoded-name
 * pairs that CreateInstanceByName scans when the runtime cannot resolve a name.
 */
using System.Collections.Generic;

public class PickupPlantBlock : Block {
  private BlockActivationCommand[] pickupCommands = new BlockActivationCommand[] { new BlockActivationCommand("pickup", "pickup", true) };
  public PickupPlantBlock() {
    CanPickUp = true;
  }
  protected static string PropBabyPlant = "BabyPlant";
  public override void CollectBlockBounds(BlockValue _blockValue, int _x, int _y, int _z, float _distortedY, List<UnityEngine.Bounds> _result) {
    // Trims 0.2 from each side but keeps full height, so a block at (0,0,0) spans 0.2 to 0.8 in x
    // and z and 0 to 1 in y.
    float inset = 0.2f;
    _result.Add(BoundsUtils.FromMinMax(_x + inset, _y, _z + inset, _x + 1 - inset, _y + 1, _z + 1 - inset));
  }
  public override IList<UnityEngine.Bounds> GetCollisionBounds(BlockValue _blockValue, UnityEngine.Vector3 _blockPos) {
    // Fills the shared static list, which the next call clears, so read the result before calling
    // again.
    Block.staticList_IntersectRayWithBlockList.Clear();
    CollectBlockBounds(_blockValue, (int)_blockPos.x, (int)_blockPos.y, (int)_blockPos.z, 0f, Block.staticList_IntersectRayWithBlockList);
    return Block.staticList_IntersectRayWithBlockList;
  }
  public override bool CanFallThrough(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 _e) {
    // Returns false for non-living entities and true for every living one.
    if (!(_e is EntityAlive)) {
      return false;
    }
    int belowType = _world.GetBlock(_x, _y - 1, _z).Type;
    // A living entity passing through tramples the plant unless the block below is air (type 0) or
    // another growable plant. When trampled, the destroy effect plays and the block becomes air.
    if (belowType > 0 && !Block.BlocksById[belowType].HasTag(BlockTags.GrowablePlant)) {
      Vector3i pos = new Vector3i(_x, _y, _z);
      OnBlockDestroyedEffect(_world, _blockValue, pos, _world.GetLightBrightness(pos), GetTextureColor(_blockValue, BlockFace.West), _e.EntityId);
      _world.SetBlockRPC(pos, BlockValue.Air);
    }
    return true;
  }
  public override void OnNeighborBlockChanged(GameWorld world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue) {
    // Only changes in the same x/z column matter, since the column height is all this block
    // tracks.
    if (_myBlockPos.x == _blockPosThatChanged.x && _myBlockPos.z == _blockPosThatChanged.z) {
      UpdateColumnHeight(world, _myBlockPos);
    }
  }
  private void UpdateColumnHeight(GameWorld _world, Vector3i _pos) {
    // Counts this block plus the contiguous blocks with the same id below it (while y stays above
    // 1) and above it (while y stays below 256).
    int height = 1;
    int bottom = _pos.y - 1;
    while (bottom > 1 && _world.GetBlock(_pos.x, bottom, _pos.z).Type == BlockId) {
      bottom--;
      height++;
    }
    int top = _pos.y + 1;
    while (top < 256 && _world.GetBlock(_pos.x, top, _pos.z).Type == BlockId) {
      top++;
      height++;
    }
    // bottom and top each end one past the run, so only the run itself is rewritten. Example: for
    // a run at y 10 to 12 updated from 11, bottom ends at 9, top at 13 and height at 3, so all
    // three blocks get Meta 3.
    for (int y = bottom + 1; y < top; y++) {
      BlockValue value = _world.GetBlock(_pos.x, y, _pos.z);
      value.Meta = (byte)height;
      _world.SetBlockRPC(new Vector3i(_pos.x, y, _pos.z), value);
    }
  }
  public override string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    List<Block.DropEntry> drops = null;
    int count = 0;
    // Only the first Harvest drop entry is used, so that list must hold at least one entry. The
    // count is the larger of Meta (the column height) and MinCount; Meta 3 with MinCount 1 gives
    // 3.
    if (itemsToDrop.TryGetValue(EnumDropEvent.Harvest, out drops)) {
      if ((count = GameUtils.MaxInt(_blockValue.Meta, drops[0].MinCount)) > 0) {
        return string.Concat(new object[] { "Press <{0}> to pick up ", count, " ", drops[0].ItemName });
      }
    }
    return null;
  }
  public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player) {
    List<Block.DropEntry> drops = null;
    int count = 0;
    if (itemsToDrop.TryGetValue(EnumDropEvent.Harvest, out drops)) {
      // Uses the same count rule as GetActivationText, so the prompt and the amount picked up
      // agree.
      if ((count = GameUtils.MaxInt(_blockValue.Meta, drops[0].MinCount)) > 0) {
        InventoryField stack = new InventoryField(ItemBase.GetItem(drops[0].ItemName), count);
        // The stack goes into the crafting UI's bag and quick-access grids without refreshing
        // them; both grids are refreshed only after a successful transfer.
        if (NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(NGuiInvGridCrafting.Instance.uiBag, NGuiInvGridCrafting.Instance.uiQuickAccess, ref stack, null, null)) {
          NGuiInvGridCrafting.Instance.uiBag.UpdateContent();
          NGuiInvGridCrafting.Instance.uiQuickAccess.UpdateContent();
          _player.PlayOneShot("item_pickup");
          // The block is removed only after a successful transfer. Whatever the transfer left in
          // stack, which is passed by ref, is dropped at the player's position with the standard
          // dropped-item lifetime.
          _world.SetBlockRPC(_blockPos, BlockValue.Air);
          if (!stack.IsEmpty()) {
            _world.GetGameManager().DropEntityItemServer((int)stack.itemValue.rawData, stack.count, _player.GetPosition(), UnityEngine.Vector3.zero, new UnityEngine.Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, _player.BelongsPlayerId);
            _player.PlayOneShot("itemdropped");
          }
          return true;
        }
      }
    }
    return false;
  }
  public override BlockActivationCommand[] GetActivationCommands(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    return pickupCommands;
  }
  public override bool TryExecuteActivation(int _indexInBlockActivationCommands, GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player) {
    if (_indexInBlockActivationCommands == 0) {
      // Returns true whatever TryPickup reported, so a failed transfer still counts as handled;
      // other indices return false.
      TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
      return true;
    }
    return false;
  }
}
public class PlainBlock : BlockBase {
  public PlainBlock() {
  }
}
public class DamageSource {
  private EnumDamageSourceType damageSourceType;
  private bool ignoresArmor;
  protected int damageSourceEntityId;
  private UnityEngine.Vector3 direction;
  private float damageMultiplier = 1f;
  /// <summary>
  /// Leaves direction at Vector3.zero; only the two-argument constructor sets damageSourceEntityId
  /// to Entity2.InvalidEntityId.
  /// </summary>
  public DamageSource(EnumDamageSourceType _dsn) {
    damageSourceType = _dsn;
  }
  public DamageSource(EnumDamageSourceType _dsn, UnityEngine.Vector3 _direction) {
    damageSourceType = _dsn;
    direction = _direction;
    damageSourceEntityId = Entity2.InvalidEntityId;
  }
  /// <summary>
  /// Each of these static fields holds one shared object, so calling SetIgnoresArmor or setting
  /// DamageMultiplier on it changes it for every user of that field.
  /// </summary>
  public static DamageSource FallingBlockSource = new DamageSource(EnumDamageSourceType.FallingBlock);
  public static DamageSource StarveSource = new DamageSource(EnumDamageSourceType.Starve);
  public static DamageSource FallSource = new DamageSource(EnumDamageSourceType.Fall);
  public static DamageSource RadiationSource = new DamageSource(EnumDamageSourceType.Radiation);
  public static DamageSource disease = new DamageSource(EnumDamageSourceType.Disease);
  public static DamageSource drowning = new DamageSource(EnumDamageSourceType.Drowning);
  public virtual UnityEngine.Vector3 GetDirection() {
    return direction;
  }
  public virtual int GetEntityId() {
    return damageSourceEntityId;
  }
  /// <summary>
  /// Base defaults for overriding types: no description, and zero position and offset.
  /// </summary>
  public virtual string GetDescription() {
    return null;
  }
  public virtual UnityEngine.Vector3 GetPosition() {
    return UnityEngine.Vector3.zero;
  }
  public virtual UnityEngine.Vector2 GetOffset() {
    return UnityEngine.Vector2.zero;
  }
  public virtual EnumDamageSourceType GetName() {
    return damageSourceType;
  }
  public void SetIgnoresArmor(bool _b) {
    ignoresArmor = _b;
  }
  public virtual bool IgnoresArmor() {
    return ignoresArmor;
  }
  public float DamageMultiplier {
    get {
      return damageMultiplier;
    }
    set {
      damageMultiplier = value;
    }
  }
}
public class SupportDependentBlock : Block {
  public SupportDependentBlock() {
  }
  public override void OnNeighborBlockChanged(GameWorld world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue) {
    // Reacts only when the block directly below changes to one whose shape is not solid, and then
    // turns this block into air.
    if (_blockPosThatChanged.x == _myBlockPos.x && _blockPosThatChanged.z == _myBlockPos.z && _blockPosThatChanged.y == _myBlockPos.y - 1 && !Block.BlocksById[_newNeighborBlockValue.Type].Shape.IsSolid) {
      world.SetBlockRPC(_myBlockPos, BlockValue.Air);
    }
  }
  public override BlockValue OnRandomTick(BlockValue _blockValue, System.Random _random) {
    // Next(15) yields 0 to 14, so Meta is never set to 15 here.
    _blockValue.Meta = (byte)_random.Next(15);
    return _blockValue;
  }
}
public class WoodDoorBlock : Block {
  protected string openSound = "UseActions/open_door_wood";
  protected string closeSound = "UseActions/close_door_wood";
  public WoodDoorBlock() {
  }
  public override void ParseProperties() {
    base.ParseProperties();
  }
  public override void OnPlayerStep(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea) {
    // If the block below is tagged Door, the tile entity is looked up at that lower position
    // instead of the stepped-on one.
    BlockValue below = _world.GetBlock(_clrIdx, _blockPos.x, _blockPos.y - 1, _blockPos.z);
    if (Block.BlocksById[below.Type].HasTag(BlockTags.Door)) {
      _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
    }
    TileEntitySecureDoor door = (TileEntitySecureDoor)_world.GetTileEntity(_blockPos);
    if (door == null) {
      return;
    }
    // The player is identified by the id the Authenticator maps from the entity's name.
    string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_ea.EntityName);
    // Only a player who already has access is set as owner, and only of a door that has no owner yet.
    if (!door.IsUserAllowed(playerId) || door.GetOwner() != string.Empty) {
      return;
    }
    door.SetOwner(playerId);
  }
  public override string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing) {
    BlockValue below = _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z);
    // Recurses downward while the block below is tagged Door, so a stack of door blocks resolves
    // to its lowest one; _blockValue is passed through unchanged.
    if (Block.BlocksById[below.Type].HasTag(BlockTags.Door)) {
      _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
      return GetActivationText(_world, _blockValue, _blockPos, _entityFocusing);
    }
    TileEntitySecure secure = (TileEntitySecure)_world.GetTileEntity(_blockPos);
    // A missing tile entity gives an empty prompt and a window-tagged block gives null; the access
    // check runs only after both tests.
    if (secure == null) {
      return string.Empty;
    }
    if (Block.BlocksById[_blockValue.Type].HasTag(BlockTags.Window)) {
      return null;
    }
    if (secure.IsUserAllowed(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_entityFocusing.EntityName))) {
      return "Press <{0}> to use";
    }
    return "No Access";
  }
}
public class TypeTableFactory : NamedInstanceFactory {
  public TypeTableFactory() {
  }
  /// <summary>
  /// Flat list of pairs, each Type followed by its name as encoded chars that CreateInstanceByName
  /// decodes and compares. Keep every Type directly before its name, because the scan reads them by
  /// even and odd index and the first matching pair wins.
  /// </summary>
  private static object[] typeTable = new object[] {
    typeof(DefaultBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'a', 'O', 'S', 'o', '6', 'P', 'T', 'w', '=' },
    typeof(StandardBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'a', 'O', 'T', 's', 'z', 'K', 'D', 'k', '7', 'M', 'w', '=', '=' },
    typeof(BlockBase), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'b', 'K', 'j', 'c', 'o', 'K', 'x', 'o', '0', 'L', 'T', '0', '6', 'P', 'S', 'o', 'q', 'I', 'Q', '=', '=' },
    typeof(CommonBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'b', 'K', 'j', 'c', 'o', 'K', 'x', 's', '3', 'K', 'j', 'Y', '=' },
    typeof(PickupPlantBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'b', 'K', 'j', 'c', 'o', 'K', 'x', '8', 'q', 'N', 'y', '8', '2' },
    typeof(PlainBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'b', 'K', 'j', 'c', 'o', 'K', 'w', 'g', '3', 'L', 'D', 'k', 's', 'N', 'z', '0', '=' },
    typeof(CrossingBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'c', 'O', 'T', 'U', '5', 'P', 'z', '0', '=' },
    typeof(SupportDependentBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'c', 'P', 'T', 'k', '8', 'P', 'y', 'o', '5', 'K', 'y', 's', '=' },
    typeof(BlockMetadataUtils), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'c', 'N', 'z', 'c', 'q' },
    typeof(HangingPlantBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'e', 'O', 'S', 'o', '1', 'N', 'D', 'k', '2', 'P', 'A', '=', '=' },
    typeof(LootContainerBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'e', 'N', 'y', 'o', '/', 'P', 'Q', '=', '=' },
    typeof(ThornBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'Q', 'O', 'S', 'E', '=' },
    typeof(BouncePadBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'S', 'L', 'T', 'U', 'o', 'C', 'D', 'k', '8' },
    typeof(OpaqueBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'O', 'T', 'w', '8', 'P', 'S', 'o', '=' },
    typeof(LightSwitchBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'M', 'T', '8', 'w', 'L', 'A', '=', '=' },
    typeof(ConnectableBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'M', 'S', 'k', 't', 'M', 'T', 'w', '=' },
    typeof(LiquidBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'M', 'S', 'k', 't', 'M', 'T', 'w', 'V', 'N', 'y', '4', 'x', 'N', 'j', '8', '=' },
    typeof(LavaLiquidBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'M', 'S', 'k', 't', 'M', 'T', 'w', 'V', 'N', 'y', '4', 'x', 'N', 'j', '8', 'a', 'L', 'T', 's', 'z', 'P', 'S', 'w', '=' },
    typeof(LiquidSpillBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'M', 'S', 'k', 't', 'M', 'T', 'w', 'L', 'L', 'D', 'k', 's', 'M', 'T', 's', '=' },
    typeof(SimpleBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'U', 'N', 'z', 'c', 's' },
    typeof(ExplosiveBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'V', 'M', 'T', 'Y', '9' },
    typeof(PassiveBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'V', 'L', 'S', 's', 'x', 'O', 'w', '=', '=' },
    typeof(LightDependentBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'I', 'N', 'D', 'k', '2', 'L', 'A', '=', '=' },
    typeof(ShapeBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'I', 'N', 'D', 'k', '2', 'L', 'B', '8', 'q', 'N', 'y', '8', 'x', 'N', 'j', '8', '=' },
    typeof(DirectionalSiblingBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'L', 'M', 'T', 'o', '0', 'M', 'T', 'Y', '/', 'C', 'j', '0', '1', 'N', 'y', '4', '9' },
    typeof(SpawnBedBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'L', 'N', 'D', '0', '9', 'K', 'D', 'E', '2', 'P', 'x', 'o', '5', 'P', 'w', '=', '=' },
    typeof(BlockContainer), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'I', 'O', 'S', 'o', 's', 'M', 'T', 's', '0', 'P', 'Q', '=', '=' },
    typeof(GrowingBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'L', 'K', 'D', 'E', 'z', 'P', 'S', 's', '=' },
    typeof(DarkBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'M', 'O', 'T', 'Q', '0', 'P', 'y', 'o', '5', 'K', 'y', 's', '=' },
    typeof(ExplosiveDamageBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'M', 'F', 'g', 'w', '=' },
    typeof(DirectionalParticleBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'M', 'N', 'y', 'o', '7', 'M', 'A', '=', '=' },
    typeof(PlainBlock2), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'M', 'K', 'i', '0', '2', 'M', 'w', '=', '=' },
    typeof(BasicBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'b', 'O', 'T', 'U', 'o', 'P', 'j', 'E', 'q', 'P', 'Q', '=', '=' },
    typeof(TreeTrunkBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'V', 'N', 'z', 'w', '9', 'N', 'A', 'w', 'q', 'P', 'T', '0', '=' },
    typeof(ExtendedBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'L', 'P', 'T', 's', 't', 'K', 'j', '0', 'U', 'N', 'z', 'c', 's' },
    typeof(AuxiliaryBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'L', 'P', 'T', 's', 't', 'K', 'j', '0', 'c', 'N', 'z', 'c', 'q' },
    typeof(GenericBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'b', 'O', 'T', 's', 's', 'L', 'S', 's', '=' },
    typeof(AdditionalBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'L', 'M', 'T', '8', '2' },
    typeof(SupplementalBlock), new char[] { 'G', 'j', 'Q', '3', 'O', 'z', 'M', 'N', 'K', 'D', '8', 'q', 'O', 'T', 'w', '9', 'C', 'j', 'k', 's', 'P', 'T', 'w', '=' }
  };
  protected override object[] getTable() {
    // Returns the shared static array itself, so any change to it affects every factory instance.
    return typeTable;
  }
}
