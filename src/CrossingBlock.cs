/*
 * A block that living entities pass through at a cost. Its collision boxes shrink by 0.1 on every
 * face. An entity that is alive and not dead falling through it takes the configured Damage as
 * armor-ignoring poison damage, and it passes only if that damage registers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossingBlock : Block {
	public CrossingBlock() {
	}

	protected static string PropDamage = "Damage";

	public override void ParseProperties() {
		base.ParseProperties();
		// If the Damage value fails to parse, TryParse leaves damage at 0.
		int.TryParse(Properties.Values[CrossingBlock.PropDamage], out this.damage);
	}

	public override void CollectBlockBounds(BlockValue _blockValue, int _x, int _y, int _z, float _distortedY, List<Bounds> _result) {
		base.CollectBlockBounds(_blockValue, _x, _y, _z, _distortedY, _result);
		Vector3 vector = new Vector3(0.1f, 0.1f, 0.1f);
		for (int i = 0; i < _result.Count; i++) {
			Bounds value = _result[i];
			// Each box shrinks by 0.1 per face, so a unit cube spanning 0..1 becomes 0.1..0.9.
			value.SetMinMax(value.min + vector, value.max - vector);
			_result[i] = value;
		}
	}

	public override IList<Bounds> GetCollisionBounds(BlockValue _blockValue, Vector3 _blockPos) {
		staticList_IntersectRayWithBlockList.Clear();
		this.CollectBlockBounds(_blockValue, (int)_blockPos.x, (int)_blockPos.y, (int)_blockPos.z, 0f, staticList_IntersectRayWithBlockList);
		return staticList_IntersectRayWithBlockList;
	}

	public override bool CanFallThrough(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 _targetEntity) {
		if (!(_targetEntity is EntityAlive)) {
			return false;
		}
		EntityAlive entityAlive = (EntityAlive)_targetEntity;
		if (entityAlive.IsDead()) {
			return false;
		}
		EnumDamageSourceType sourceType = EnumDamageSourceType.Poison;
		// The damage source position is the offset from the block's bottom centre to the entity,
		// scaled by 6.
		Vector3 position = 6f * (_targetEntity.transform.position - new Vector3((float)_x + 0.5f, (float)_y, (float)_z + 0.5f));
		DamageSource source = new DamageSource(sourceType, position);
		source.SetIgnoresArmor(true);
		return _targetEntity.DamageEntity(source, this.damage) > 0;
	}

	protected int damage;
}
