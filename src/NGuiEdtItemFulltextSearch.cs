/*
 * Filters the creative menu grid as the user types. Each change to the attached input matches the
 * typed text, ignoring case, against every block and item name and its localized name. The matches
 * are shown in the grid and the group list selection is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuiEdtItemFulltextSearch : MonoBehaviour
{
	public Transform invGridCreativeMenu;

	public Transform lstGroups;

	private NGuiInvGridCreativeMenu invGrid;

	private NGuiList list;

	private UIInput input;

	private List<InventoryField> itemMap;

	protected void Awake()
	{
		if ((bool)invGridCreativeMenu)
		{
			invGrid = invGridCreativeMenu.GetComponent<NGuiInvGridCreativeMenu>();
		}
		if ((bool)lstGroups)
		{
			list = lstGroups.GetComponent<NGuiList>();
		}
		input = base.transform.GetComponent<UIInput>();
		EventDelegate.Add(input.onChange, OnInput);
	}

	public void OnInput()
	{
		// The combined block and item list is built once, on the first input, and reused for every
		// later change.
		if (itemMap == null && (bool)invGrid)
		{
			InventoryField[] allBlocks = invGrid.GetAllBlocks();
			InventoryField[] allItems = invGrid.GetAllItems();
			itemMap = new List<InventoryField>();
			itemMap.AddRange(allBlocks);
			itemMap.AddRange(allItems);
		}
		string text = input.value.ToLower();
		List<InventoryField> list = new List<InventoryField>();
		foreach (InventoryField item in itemMap)
		{
			string itemName = ItemBase.list[item.itemValue.type].GetItemName(item.itemValue);
			// Names with no localization entry are compared as they are. An empty query matches
			// every item, since every string contains the empty string.
			string text2 = (Localization.Exists(itemName) ? Localization.Get(itemName).ToLower() : itemName);
			if (itemName.ToLower().Contains(text) || text2.Contains(text))
			{
				list.Add(item);
			}
		}
		if ((bool)invGrid)
		{
			invGrid.SetContent(list.ToArray(), _bSearchMode: true);
		}
		if ((bool)this.list)
		{
			this.list.UnSelectAll();
		}
	}
}
