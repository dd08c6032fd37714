using System.IO;
using UnityEngine;

/// <summary>
/// Equipment for an entity.
/// </summary>
public class Equipment
{
	/// <summary>
	/// Seven slots indexed by casting EnumEquipmentSlot; several loops below use the literal 7, so
	/// they must change together with this size.
	/// </summary>
	private readonly ItemValue[] equipment = new ItemValue[7];

	// here we store the game objects that are currently attached to the joints
	private GameObject[] meshObjects;

	// here we know where to attach meshes to
	private readonly System.Collections.Generic.Dictionary<EnumEquipmentSlot, Transform> mountPoints;

	// Reference to the Entity this Equipment is attached
	private EntityAlive entityRef;

	/// <summary>
	/// Records the last value passed to SyncLightSources; it is not read back from the items.
	/// </summary>
	private bool lightActive = false;

	// Make sure to initialize arrays!
	public Equipment()
	{
		// Leaves the item slots unset; the entity constructor fills them with ItemValue.None and
		// Read fills them from the stream.
		this.meshObjects = new GameObject[7];
		this.mountPoints = new System.Collections.Generic.Dictionary<EnumEquipmentSlot, Transform>();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Equipment"/> class.
	/// </summary>
	/// <param name="entity">Entity instances which this Equipment is attached to</param>
	public Equipment(EntityAlive entity)
		: this()
	{
		this.entityRef = entity;
		for (int i = 0; i < this.equipment.Length; ++i)
		{
			this.equipment[i] = ItemValue.None;
		}
	}

	/// <summary>
	/// Sets the slot transform.
	/// </summary>
	/// <param name="itemSlot">Item slot.</param>
	/// <param name="location">The Transform where this slot is mounted (e.g. a right hand model transform).</param>
	public void SetSlotTransform(EnumEquipmentSlot itemSlot, Transform location)
	{
		// A null location destroys the attached mesh but keeps the item value. This method never
		// creates a mesh, so an item equipped before its mount existed stays without one.
		this.mountPoints[itemSlot] = location;

		var meshObject = this.meshObjects[(int)itemSlot];

		// If an item is equipped then move it into place
		if (meshObject != null)
		{
			if (location != null)
			{
				// Snap the mesh onto the mount with no offset, rotation or scale of its own.
				meshObject.transform.parent = location;
				meshObject.transform.localPosition = Vector3.zero;
				meshObject.transform.localScale = Vector3.one;
				meshObject.transform.localRotation = Quaternion.identity;
			}
			else
			{
				Object.Destroy(meshObject);
				this.meshObjects[(int)itemSlot] = null;
			}
		}
	}

	/// <summary>
	/// Drop all the entity's equipped items.
	/// </summary>
	public void DropItems()
	{
		// Each non-empty slot drops one item at the entity's position and is then cleared.
		for (int i = 0; i < 7; ++i)
		{
			var itemValue = this.GetSlotItem((EnumEquipmentSlot)i);

			if (!itemValue.Equals(ItemValue.None))
			{
				this.DropFoundItem(itemValue);
				this.SetSlotItem((EnumEquipmentSlot)i, ItemValue.None);
			}
		}
	}

	private void DropFoundItem(ItemValue item)
	{
		GameManager gameManagerLocal = this.entityRef.world.GetGameManager();

		gameManagerLocal.DropEntityItemServer(
			(int)item.rawData,
			1,
			this.entityRef.GetPosition(),
			Vector3.zero,
			new Vector3(0.5f, 0, 0.5f),
			BlockConstants.NightLengthSeconds,
			this.entityRef.entityId);
	}

	/// <summary>
	/// Converts a damagesource to the according armor type, e.g. a bullet will translate to an EnumArmorTypes.Bullet.
	/// </summary>
	/// <returns>The armor type from damage source.</returns>
	/// <param name="damageSource">Damage source.</param>
	public static EnumArmorTypes GetArmorTypeFromDamageSource(EnumDamageSourceType damageSource)
	{
		switch (damageSource)
		{
			case EnumDamageSourceType.Poison:
				// Poison maps to Puncture armour; the reverse mapping below must stay the inverse
				// of this table.
				return EnumArmorTypes.Puncture;
			case EnumDamageSourceType.Bullet:
				return EnumArmorTypes.Bullet;
			case EnumDamageSourceType.FallingBlock:
				return EnumArmorTypes.Blunt;
			case EnumDamageSourceType.Melee:
				return EnumArmorTypes.Melee;
			case EnumDamageSourceType.Explosion:
				return EnumArmorTypes.Explosive;
			default:
				// Count acts as "no armour type": CalcAbsorbtion returns 0 for it, so the full
				// damage passes.
				return EnumArmorTypes.Count;
		}
	}

	public static EnumDamageSourceType GetDamageSourceFromArmorType(EnumArmorTypes _armorType)
	{
		switch (_armorType)
		{
			case EnumArmorTypes.Puncture:
				return EnumDamageSourceType.Poison;
			case EnumArmorTypes.Bullet:
				return EnumDamageSourceType.Bullet;
			case EnumArmorTypes.Blunt:
				return EnumDamageSourceType.FallingBlock;
			case EnumArmorTypes.Melee:
				return EnumDamageSourceType.Melee;
			case EnumArmorTypes.Explosive:
				return EnumDamageSourceType.Explosion;
			default:
				// Armour types outside the five pairs above map to Undef.
				return EnumDamageSourceType.Undef;
		}
	}

	public static float GetItemDegradation(ItemValue itemValue)
	{
		var itemClass = ItemBase.list[itemValue.type];
		if (itemClass.MaxUseTimes > 0)
		{
			// Remaining durability as a fraction, e.g. 25 of 100 uses gives 0.75. It goes below 0
			// once usetimes exceeds MaxUseTimes; items with no use limit always return 1.
			return 1f - (float)itemValue.usetimes / (float)itemClass.MaxUseTimes;
		}
		return 1f;
	}

	public static float CalcAbsorbtion(ItemValue value, EnumDamageSourceType damageSource, EnumArmorDamageModifier useDamageModifier)
	{
		EnumArmorTypes armorType = Equipment.GetArmorTypeFromDamageSource(damageSource);
		if (armorType == EnumArmorTypes.Count)
		{
			// damage will always pass through with no effect
			return 0;
		}

		var itemClass = ItemBase.list[value.type];

		float damageAbsorb = 0.0f;

		if (itemClass.Armor != null)
		{
			var mod = 1f;
			if (useDamageModifier == EnumArmorDamageModifier.ItemDegradation)
			{
				mod = GetItemDegradation(value);
				// Degradation never reduces armour below DegradationModifierMin, e.g. degradation
				// 0.4 with min 0.5 and absorption 0.6 gives 0.5 * 0.6 = 0.3.
				mod = Mathf.Max(mod, itemClass.Armor.DegradationModifierMin);
			}
			// Clamped to 0..1 so armour can never heal or amplify damage.
			damageAbsorb = Mathf.Clamp(mod * itemClass.Armor.Absorbtion[(int)armorType], 0f, 1f);
		}

		return damageAbsorb;
	}

	public static float CalcDamage(float strength, ItemValue value, EnumDamageSourceType damageSource, EnumArmorDamageModifier useDamageModifier)
	{
		// With absorption 0.3, a strength of 20 becomes 20 * 0.7 = 14.
		float damage = strength * (1 - CalcAbsorbtion(value, damageSource, useDamageModifier));
		return damage;
	}

	/// <summary>
	/// Gets the durability modifier of an item, e.g. if its item is at half durability this will return 0.5f
	/// </summary>
	/// <returns>Durability modifier from 0-1.</returns>
	/// <param name="itemSlot">Item slot.</param>
	public float GetItemDegradation(EnumEquipmentSlot itemSlot)
	{
		return GetItemDegradation(this.equipment[(int)itemSlot]);
	}

	public float CalcDamage(float strength, EnumEquipmentSlot itemSlot, EnumDamageSourceType damageSource, EnumArmorDamageModifier useDamageModifier)
	{
		return CalcDamage(strength, this.equipment[(int)itemSlot], damageSource, useDamageModifier);
	}

	public void UseSlotItem(EnumEquipmentSlot itemSlot)
	{
		var itemClass = ItemBase.list[this.equipment[(int)itemSlot].type];
		// Only items with a use limit count uses, so unlimited items never break.
		if (itemClass.MaxUseTimes > 0)
		{
			this.equipment[(int)itemSlot].usetimes++;
		}
	}

	/// <summary>
	/// Checks if the item at some slot is broken (use time overflow). Removes the item if true.
	/// </summary>
	/// <returns>true if an item was broken and removed.</returns>
	public bool CheckBreakUseItems()
	{
		bool destroy = false;

		for (int slot = 0; slot < 7; slot++)
		{
			ItemValue itemValue = this.equipment[slot];
			if (!itemValue.Equals(ItemValue.None))
			{
				ItemBase itemClass = ItemBase.list[itemValue.type];

				// Breaks only once uses strictly exceed the limit, e.g. a limit of 10 breaks when
				// the count reaches 11.
				if (itemClass.MaxUseTimes > 0 && itemClass.BreaksAfterUse && itemValue.usetimes > itemClass.MaxUseTimes)
				{
					// item's broken, remove it
					this.SetSlotItem((EnumEquipmentSlot)slot, ItemValue.None);
					// The sound is skipped when the equipment has no entity.
					if (this.entityRef != null && itemClass.Properties.Values.ContainsKey(ItemBase.PropSoundDestroy))
					{
						this.entityRef.PlayOneShot(itemClass.Properties.Values[ItemBase.PropSoundDestroy]);
					}
					destroy = true;
				}
			}
		}

		return destroy;
	}

	public bool SetSlotItem(EnumEquipmentSlot itemSlot, ItemValue value)
	{
		bool hasChanged = false;

		if (this.equipment[(int)itemSlot].Equals(value))
		{
			ItemValue oldItemValue = this.equipment[(int)itemSlot];
			this.equipment[(int)itemSlot] = value;

			if (!value.Equals(ItemValue.None))
			{
				ItemBase itemClass = ItemBase.list[oldItemValue.type];
				if (itemClass.ActivateObject != null)
				{
					ItemActivatable itemActivatableOld = ItemBase.list[oldItemValue.type] as ItemActivatable;
					if (itemActivatableOld != null)
					{
						ItemActivatable itemActivatableNew = ItemBase.list[value.type] as ItemActivatable;
						//toggle the item, since we know it will be activated or deactivated for sure
						if (itemActivatableOld.IsActivated(oldItemValue) != itemActivatableNew.IsActivated(value))
						{
							this.EquipGameObject(itemSlot);
							hasChanged = true;
						}
					}
				}
			}
		}
		else
		{
			hasChanged = true;
			this.equipment[(int)itemSlot] = value;

			// first, remove old mesh object attached to the joint
			if (this.meshObjects[(int)itemSlot] != null)
			{
				// The old mesh goes first so a slot never holds two attached models.
				Object.Destroy(this.meshObjects[(int)itemSlot]);
				this.meshObjects[(int)itemSlot] = null;
			}

			// Now create the new object based on the item value
			if (!value.Equals(ItemValue.None))
			{
				Transform mount = null;

				// Check the joint is there
				this.mountPoints.TryGetValue(itemSlot, out mount);

				// if location is identified and joint location is identified
				// Hack - remove requirement for accessories.
				if (mount != null)
				{
					var item = ItemBase.list[value.type];

					// Items with these names are stored in the slot but never get a mesh.
					if (item.name != "leatherHat" && item.name != "ironHelment" && item.name != "sunglasses")
					{
						var itemObject = item.CloneModel(this.entityRef.world, value, Vector3.zero, mount).gameObject;
						itemObject.transform.localScale = Vector3.one;

						GameUtils.SetLayerRecursive(itemObject, BlockConstants.LayerIgnoreRaycast);

						this.meshObjects[(int)itemSlot] = itemObject;

						// Brings the new mesh's light state in line with the item's activation.
						this.EquipGameObject(itemSlot);
					}
				}
			}
		}

		return hasChanged;
	}

	public ItemValue GetSlotItem(EnumEquipmentSlot itemSlot)
	{
		return this.equipment[(int)itemSlot];
	}

	public bool HasAnyItems()
	{
		for (int i = 0; i < 7; i++)
		{
			ItemValue itemValue = this.equipment[i];
			if (!itemValue.Equals(ItemValue.None))
			{
				return true;
			}
		}
		return false;
	}

	public void Write(BinaryWriter writer)
	{
		for (int i = 0; i < this.equipment.Length; ++i)
		{
			// Seven raw values in slot order; Read expects exactly this layout.
			writer.Write(this.equipment[i].rawData);
		}
	}

	public static Equipment Read(BinaryReader reader)
	{
		Equipment equipment = new Equipment();
		for (int i = 0; i < equipment.equipment.Length; ++i)
		{
			// Every slot is overwritten, so the unset slots left by the parameterless constructor
			// are filled.
			equipment.equipment[i] = new ItemValue(reader.ReadUInt32());
		}
		return equipment;
	}

	public void Apply(Equipment eq)
	{
		for (int i = 0; i < this.equipment.Length; ++i)
		{
			// Goes through SetSlotItem so meshes and light state follow the new values.
			this.SetSlotItem((EnumEquipmentSlot)i, eq.equipment[i]);
		}
	}

	public bool HasLightSources()
	{
		for (int i = 0; i < this.equipment.Length; ++i)
		{
			var itemToggle = ItemBase.list[this.equipment[i].type] as ItemToggle;
			if (itemToggle != null && itemToggle.LightSource != null)
				return true;
		}
		return false;
	}

	public bool SyncLightSources(bool on)
	{
		bool hasLightSource = false;
		for (int i = 0; i < this.equipment.Length; ++i)
		{
			var itemToggle = ItemBase.list[this.equipment[i].type] as ItemToggle;
			if (itemToggle != null && itemToggle.LightSource != null)
			{
				// Only items whose state differs are toggled and have their mesh refreshed.
				if (itemToggle.IsActivated(equipment[i]) != on)
				{
					itemToggle.SetActivated(ref equipment[i], on);
					this.EquipGameObject((EnumEquipmentSlot)i);
				}
				hasLightSource = true;
			}
		}
		// Stored even when no light source is equipped; the return value tells whether one was.
		lightActive = on;
		return hasLightSource;
	}

	public bool IsLightSourceActive()
	{
		return lightActive;
	}

	public Equipment CloneForSerialize()
	{
		// Copies only item values; meshes, mount points and the entity are not carried over.
		Equipment cloneEquipment = new Equipment();
		for (int i = 0; i < this.equipment.Length; ++i)
		{
			cloneEquipment.equipment[i] = this.equipment[i];
		}
		return cloneEquipment;
	}

	private void EquipGameObject(EnumEquipmentSlot itemSlot)
	{
		if (this.meshObjects[(int)itemSlot] != null)
		{
			Inventory.SyncLightSourceState(equipment[(int)itemSlot], this.meshObjects[(int)itemSlot]);
		}
	}
}
