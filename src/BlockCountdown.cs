/*
 * A crossing block that counts successful fall-throughs in meta2 and, once the count reaches 15,
 * damages itself instead of storing the count.
 */
using UnityEngine;

public class BlockCountdown : CrossingBlock {
	public BlockCountdown() {
	}

	public override bool CanFallThrough(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 _targetEntity) {
		if (!base.CanFallThrough(_world, _x, _y, _z, _blockValue, _targetEntity)) {
			return false;
		}
		// This runs only after the base check has hurt the entity; for example, meta2 14 becomes
		// 15 and triggers DamageBlock.
		_blockValue.meta2 = _blockValue.meta2 + 1;
		if (_blockValue.meta2 == 15) {
			this.DamageBlock(_world, 0, new Vector3i(_x, _y, _z), _blockValue, BlockConstants.MaxAnimalCount, (_targetEntity != null) ? _targetEntity.entityId : Entity2.InvalidEntityId);
		} else {
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), _blockValue);
		}
		return true;
	}
}
