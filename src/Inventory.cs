using UnityEngine;

/// <summary>
/// An entity's held items: one stack in each slot.
/// </summary>
public class Inventory
{
	protected InventoryField[] slots;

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
