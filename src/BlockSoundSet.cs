/*
 * Provides a shared instance whose overridable ModifyBlockValue hook returns the block value
 * unchanged by default.
 */
using UnityEngine;

public class BlockSoundSet
{
  public static BlockSoundSet Instance = new BlockSoundSet();

  public virtual BlockValue ModifyBlockValue(BlockValue _blockValue, Vector3 _entityPos, Vector3 _focusedHitPoint, BlockFace _focusedBlockFace)
  {
    return _blockValue;
  }
}
