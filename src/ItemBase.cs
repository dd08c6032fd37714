using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class of an item; ItemBase.list holds one per item type (blocks' items first, then items from
/// Block.BlockBufferSize on). Its data are the fields its loader sets from Properties.
/// </summary>
public class ItemBase
{
	public static ItemBase[] list = new ItemBase[Block.BlockBufferSize * 2];

	public static string PropSoundDestroy = "SoundDestroy";

	public int id;

	public string name;

	public DynamicProperties Properties = new DynamicProperties();

	public string GroupName;

	public int StackNumber = 1;

	public int MaxUseTimes;

	public bool BreaksAfterUse;

	public int Weight;

	public int FuelValue;

	public BlockMaterial MadeOfMaterial;

	public ItemAction AttackAction;

	public ItemAction UseAction;

	public AIDirectorData.Smell Smell;

	public ArmorClass Armor;

	public EnumEquipmentSlot EquipSlot = EnumEquipmentSlot.None;

	// The item a mold makes in the forge, None for an item that is no mold.
	public ItemValue MoldTarget = ItemValue.None;

	public string[] RepairTools;

	public int RepairAmount;

	public bool IsThrowableDecoy;

	/// <summary>
	/// Name of the child of the item's model that is on while the item is activated.
	/// </summary>
	public string ActivateObject;

	public string LightSource;

	public static void InitStatic()
	{
		ItemBase.list = new ItemBase[Block.BlockBufferSize * 2];
	}

	public static void Cleanup()
	{
		ItemBase.InitStatic();
	}

	/// <summary>
	/// Reads every item's fields from its Properties, once all blocks, materials and items exist.
	/// </summary>
	public static void LateInitAll()
	{
		for (int i = 0; i < ItemBase.list.Length; i++)
		{
			if (ItemBase.list[i] != null)
			{
				ItemBase.list[i].LateInit();
			}
			else
			{
				ItemBase.list[i] = new ItemUnknown();
				ItemBase.list[i].id = i;
			}
		}
	}

	private void LateInit()
	{
		Dictionary<string, string> values = this.Properties.Values;
		if (values.ContainsKey("Group"))
		{
			this.GroupName = values["Group"];
		}
		if (values.ContainsKey("Stacknumber"))
		{
			this.StackNumber = int.Parse(values["Stacknumber"]);
		}
		if (values.ContainsKey("DegradationMax"))
		{
			this.MaxUseTimes = int.Parse(values["DegradationMax"]);
		}
		if (values.ContainsKey("Weight"))
		{
			this.Weight = int.Parse(values["Weight"]);
		}
		if (values.ContainsKey("FuelValue"))
		{
			this.FuelValue = int.Parse(values["FuelValue"]);
		}
		if (values.ContainsKey("Material"))
		{
			this.MadeOfMaterial = BlockMaterial.GetMaterial(values["Material"]);
		}
		if (values.ContainsKey("MoldTarget"))
		{
			this.MoldTarget = ItemBase.GetItem(values["MoldTarget"]);
		}
		if (values.ContainsKey("Action0.Class"))
		{
			this.AttackAction = (ItemAction)Activator.CreateInstance(Type.GetType(values["Action0.Class"]));
			this.AttackAction.ReadFrom(this.Properties, "Action0.");
		}
		if (values.ContainsKey("Action1.Class"))
		{
			this.UseAction = (ItemAction)Activator.CreateInstance(Type.GetType(values["Action1.Class"]));
			this.UseAction.ReadFrom(this.Properties, "Action1.");
		}
		for (int i = 0; i < (int)EnumArmorTypes.Count; i++)
		{
			if (values.ContainsKey("Armor." + (EnumArmorTypes)i))
			{
				this.Armor = this.Armor ?? new ArmorClass();
				this.Armor.Absorbtion[i] = GameUtils.ParseFloat(values["Armor." + (EnumArmorTypes)i]);
			}
		}
		if (values.ContainsKey("EquipSlot"))
		{
			this.EquipSlot = (EnumEquipmentSlot)Enum.Parse(typeof(EnumEquipmentSlot), values["EquipSlot"]);
		}
	}

	/// <summary>
	/// The item with that name, or ItemValue.None.
	/// </summary>
	public static ItemValue GetItem(string _name)
	{
		for (int i = 0; i < ItemBase.list.Length; i++)
		{
			if (ItemBase.list[i] != null && _name.Equals(ItemBase.list[i].name))
			{
				return new ItemValue((uint)i);
			}
		}
		return ItemValue.None;
	}

	/// <summary>
	/// Forge weight of one item: a block's Weight, else the item's.
	/// </summary>
	public static int GetWeight(ItemValue _itemValue)
	{
		ItemBase itemBase = ItemBase.list[_itemValue.type];
		return itemBase.IsBlock() ? Block.BlocksById[_itemValue.type].Weight : itemBase.Weight;
	}

	/// <summary>
	/// How long one item burns, in seconds: a block's FuelValue, else the item's.
	/// </summary>
	public static int GetFuelValue(ItemValue _itemValue)
	{
		ItemBase itemBase = ItemBase.list[_itemValue.type];
		return itemBase.IsBlock() ? Block.BlocksById[_itemValue.type].FuelValue : itemBase.FuelValue;
	}

	public bool IsBlock()
	{
		return this.id < Block.BlockBufferSize;
	}

	// A gun: its attack loads rounds of a magazine item.
	public bool IsGun()
	{
		return this.AttackAction is ItemActionAttack && ((ItemActionAttack)this.AttackAction).MagazineItemName != null;
	}

	// Whether the player can hold it: every item of a block or of items.xml can.
	public bool CanHold()
	{
		return true;
	}

	public bool CanStack()
	{
		return this.StackNumber > 1;
	}

	public string GetItemName(ItemValue _itemValue)
	{
		return this.name;
	}

	/// <summary>
	/// The metadata a new item of this kind starts with: none.
	/// </summary>
	public byte GetInitialMetadata(ItemValue _itemValue)
	{
		return 0;
	}

	public string GetIconName(ItemValue _itemValue)
	{
		return this.name;
	}

	public float GetLifetimeOnDrop()
	{
		return BlockConstants.DroppedItemLifetime;
	}

	public virtual bool IsActivated(ItemValue _value)
	{
		return false;
	}

	public virtual void SetActivated(ref ItemValue _value, bool _activated)
	{
	}

	/// <summary>
	/// A new object for the item's model, placed under _parent.
	/// </summary>
	public Transform CloneModel(World _world, ItemValue _itemValue, Vector3 _position, Transform _parent)
	{
		GameObject gameObject = new GameObject(this.name);
		gameObject.transform.parent = _parent;
		gameObject.transform.localPosition = _position;
		return gameObject.transform;
	}
}
