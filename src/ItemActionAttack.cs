using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attacking with the item: the damage it deals to entities and to blocks.
/// </summary>
public class ItemActionAttack : ItemAction
{
	public float DamageEntity;

	public float DamageBlock;

	// A gun's magazine: how many rounds it holds, and the item of its rounds (null for no gun).
	public int BulletsPerMagazine;

	public string MagazineItemName;

	// The damage's bonus by body part.
	public DamageMultiplier damageMultiplier = new DamageMultiplier();

	public GunAimingType gunAimingType;

	/// <summary>
	/// Reads DamageEntity, DamageBlock, a gun's Magazine_items and Magazine_size, GunAimingType and the
	/// DamageBonus.&lt;part&gt; keys.
	/// </summary>
	public override void ReadFrom(DynamicProperties _properties, string _prefix)
	{
		base.ReadFrom(_properties, _prefix);
		Dictionary<string, string> values = _properties.Values;
		if (values.ContainsKey(_prefix + "DamageEntity"))
		{
			this.DamageEntity = GameUtils.ParseFloat(values[_prefix + "DamageEntity"]);
		}
		if (values.ContainsKey(_prefix + "DamageBlock"))
		{
			this.DamageBlock = GameUtils.ParseFloat(values[_prefix + "DamageBlock"]);
		}
		if (values.ContainsKey(_prefix + "Magazine_items"))
		{
			this.MagazineItemName = values[_prefix + "Magazine_items"];
			this.BulletsPerMagazine = int.Parse(values[_prefix + "Magazine_size"]);
		}
		if (values.ContainsKey(_prefix + "GunAimingType"))
		{
			this.gunAimingType = (GunAimingType)Enum.Parse(typeof(GunAimingType), values[_prefix + "GunAimingType"]);
		}
		this.damageMultiplier = new DamageMultiplier(_properties, _prefix);
	}

	/// <summary>
	/// A swing, when pressed: the holder's avatar swings; the entity it would hit now takes DamageEntity
	/// and the action's buffs, else the block that its look's ray meets within Range takes DamageBlock
	/// (a liquid takes none). A gun shoots only with a round loaded (its meta), which the shot uses.
	/// </summary>
	public override void ExecuteAction(ItemActionData _data, bool _bReleased)
	{
		EntityAlive holder = _data.holder;
		InventoryField held = holder.inventory.GetItem(holder.inventory.holdingItemIdx);
		if (_bReleased || (this.MagazineItemName != null && held.itemValue.meta == 0))
		{
			return;
		}
		base.ExecuteAction(_data, _bReleased);
		if (this.MagazineItemName != null)
		{
			held.itemValue.meta--;
			holder.inventory.SetItem(holder.inventory.holdingItemIdx, held);
		}
		if (holder.emodel != null && holder.emodel.avatarController != null)
		{
			holder.emodel.avatarController.StartAnimationAttack();
		}
		EntityAlive target = holder.GetTargetIfAttackedNow();
		if (target != null)
		{
			target.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, holder.entityId, (target.position - holder.position).normalized), (int)this.DamageEntity);
			this.ExecuteBuffActions(holder.entityId, target);
			return;
		}
		if (Voxel.Raycast(holder.world, holder.GetLookRay(), this.Range, 255, 0f))
		{
			BlockValue bv = Voxel.voxelRayHitInfo.hit.blockValue;
			if (!Block.BlocksById[bv.type].Material.IsLiquid)
			{
				Block.BlocksById[bv.type].DamageBlock(holder.world, 0, Voxel.voxelRayHitInfo.hit.blockPos, bv, this.DamageBlock, holder.entityId);
			}
		}
	}

	/// <summary>
	/// Loads the held gun with rounds of its magazine item from the holder's bag, up to a full magazine.
	/// </summary>
	public void ReloadGun(ItemActionData _data)
	{
		EntityAlive holder = _data.holder;
		InventoryField gun = holder.inventory.GetItem(holder.inventory.holdingItemIdx);
		ItemValue ammo = ItemBase.GetItem(this.MagazineItemName);
		InventoryField[] slots = holder.bag.GetSlots();
		for (int i = 0; i < slots.Length && gun.itemValue.meta < this.BulletsPerMagazine; i++)
		{
			if (slots[i].itemValue.type == ammo.type && !slots[i].IsEmpty())
			{
				int count = Mathf.Min(slots[i].count, this.BulletsPerMagazine - gun.itemValue.meta);
				gun.itemValue.meta += (byte)count;
				slots[i] = (slots[i].count > count) ? new InventoryField(slots[i].itemValue, slots[i].count - count) : InventoryField.Empty;
			}
		}
		holder.inventory.SetItem(holder.inventory.holdingItemIdx, gun);
		holder.world.GetGameManager().ReloadGun(holder.entityId, this.Delay);
	}

	// A gun's muzzle flash follows its nozzle; no particles are shown here, so none is placed.
	public void UpdateNozzleParticlesPosAndRot(ItemActionData _data)
	{
	}

	public float GetEntityDamage()
	{
		return this.DamageEntity;
	}

	public float GetBlockDamage()
	{
		return this.DamageBlock;
	}
}
