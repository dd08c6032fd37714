using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entity's held items: one stack in each slot.
/// </summary>
public class Inventory
{
	protected InventoryField[] slots;

	// The slot whose item the entity holds.
	public int holdingItemIdx;

	private List<IInventoryChangedListener> listeners = new List<IInventoryChangedListener>();

	public Inventory(int _slotCount)
	{
		this.slots = new InventoryField[_slotCount];
	}

	public int GetItemCount()
	{
		return this.slots.Length;
	}

	public InventoryField GetItem(int _idx)
	{
		return this.slots[_idx];
	}

	public int GetItemCount(ItemValue _itemValue)
	{
		int count = 0;
		for (int i = 0; i < this.slots.Length; i++)
		{
			if (this.slots[i].itemValue.type == _itemValue.type)
			{
				count += this.slots[i].count;
			}
		}
		return count;
	}

	public ItemValue holdingItemItemValue
	{
		get { return this.slots[this.holdingItemIdx].itemValue; }
	}

	public ItemBase holdingItem
	{
		get { return ItemBase.list[this.holdingItemItemValue.type]; }
	}

	// The state of the held item's actions.
	public ItemInventoryData holdingItemData = new ItemInventoryData();

	public bool IsHoldingGun()
	{
		return this.holdingItem.IsGun();
	}

	// The held gun's attack.
	public ItemActionAttack GetHoldingGun()
	{
		return (ItemActionAttack)this.holdingItem.AttackAction;
	}

	// No item of this build hides the HUD while it is held.
	public bool IsHUDDisabled()
	{
		return false;
	}

	public int GetFocusedItemIdx()
	{
		return this.holdingItemIdx;
	}

	public InventoryField[] CloneItemStack()
	{
		return InventoryField.Clone(this.slots);
	}

	public void SetItem(int _idx, ItemValue _itemValue, int _count)
	{
		this.SetItem(_idx, new InventoryField(_itemValue, _count));
	}

	/// <summary>
	/// Every change of a slot is told to the listeners.
	/// </summary>
	public void SetItem(int _idx, InventoryField _itemStack)
	{
		this.slots[_idx] = _itemStack;
		for (int i = 0; i < this.listeners.Count; i++)
		{
			this.listeners[i].OnInventoryChanged(this);
		}
	}

	// Takes _count items from the held stack.
	public void DecHoldingItem(int _count)
	{
		InventoryField held = this.slots[this.holdingItemIdx];
		this.SetItem(this.holdingItemIdx, (held.count > _count) ? new InventoryField(held.itemValue, held.count - _count) : InventoryField.Empty);
	}

	public void AddChangeListener(IInventoryChangedListener _listener)
	{
		this.listeners.Add(_listener);
	}

	/// <summary>
	/// Shows the item's ActivateObject in its model _go while the item is activated, hides it
	/// otherwise.
	/// </summary>
	public static void SyncLightSourceState(ItemValue _itemValue, GameObject _go)
	{
		ItemBase itemBase = ItemBase.list[_itemValue.type];
		if (itemBase.ActivateObject == null)
		{
			return;
		}
		Transform transform = _go.transform.Find(itemBase.ActivateObject);
		if (transform != null)
		{
			transform.gameObject.SetActive(itemBase.IsActivated(_itemValue));
		}
	}
}
