/*
 * Shows a loot container's items in an inventory grid and keeps the two in step.
 * SetTileEntityLootContainer registers this grid as a listener, sizes the grid to the container
 * and lays out the window. OnTileEntityChanged copies the container's items into the slots, and
 * items added or removed in the grid are written back to the matching container slot. TakeAll,
 * also triggered by input key 11, moves each stack to the quick-take target. If every move
 * succeeds, it closes the bag and the loot window a quarter second later.
 */
using System.Collections;
using UnityEngine;

public class NGuiInvGridLootContainer : NGuiInvGrid, ITileEntityChangedListener
{
	/// <summary>
	/// The container currently shown. Passing null to SetTileEntityLootContainer detaches the
	/// listener but leaves this reference set.
	/// </summary>
	private TileEntityLootContainer timerTimeOut;

	private GameManager gameManager;

	private Transform windowLootTimer;

	/// <summary>
	/// Set while a take-all close is pending, so the key cannot start TakeAll again until the
	/// coroutine finishes.
	/// </summary>
	private bool isTakenAll;

	protected override void Awake()
	{
		base.Awake();
		isTakenAll = false;
		gameManager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
		windowLootTimer = base.transform.parent.transform;
		string text = windowLootTimer.FindChild("ButtonTakeAll/Label").GetComponent<UILabel>().text;
		// The button caption becomes the localized text, two spaces, and the key bound to input 11
		// in single quotes.
		text = string.Format("{0}  '{1}'", Localization.Get(text), CustomInputs.Instance.inputKey[11]);
		windowLootTimer.FindChild("ButtonTakeAll/Label").GetComponent<UILabel>().text = text;
	}

	public void SetTileEntityLootContainer(string _lootContainerName, TileEntityLootContainer _te)
	{
		if (_te == null)
		{
			if (timerTimeOut != null)
			{
				// Re-enabling server updates and removing the listener undoes what the non-null
				// path and ExecuteChanges set up.
				timerTimeOut.IgnoreServerUpdates(enable: false);
				timerTimeOut.listeners.Remove(this);
			}
			return;
		}
		timerTimeOut = _te;
		timerTimeOut.listeners.Add(this);
		// The grid size comes from the container, with x as columns and y as rows. Slots are
		// rebuilt before the items are filled in.
		col = timerTimeOut.GetContainerSize().x;
		row = timerTimeOut.GetContainerSize().y;
		uiGrid.maxPerLine = col;
		createSlots();
		SetContent(timerTimeOut.GetItems());
		Transform transform = windowLootTimer.Find("Title/UILabel");
		if (transform != null && transform.GetComponent<UILabel>() != null)
		{
			// _lootContainerName must not be null here, because it is upper-cased.
			transform.GetComponent<UILabel>().text = _lootContainerName.ToUpper();
		}
		ResizeBackground();
	}

	protected void ResizeBackground()
	{
		Transform transform = windowLootTimer.Find("Background/Sprite");
		Transform transform2 = windowLootTimer.Find("InvGridLootContainer");
		Transform transform3 = windowLootTimer.Find("ButtonTakeAll");
		Transform transform4 = windowLootTimer.Find("Title");
		if (!(transform == null) && !(transform2 == null) && !(transform3 == null) && !(transform4 == null))
		{
			// The layout uses a 56-unit margin. Example: 5 columns and 3 rows of 60-unit cells
			// give a background 300+112 = 412 wide and 180+224-28 = 376 high.
			int num = 56;
			float num2 = (float)((float)col * uiGrid.cellWidth) + (float)(num * 2);
			float num3 = (float)((float)row * uiGrid.cellHeight) + (float)(num * 4);
			UISprite component = transform.GetComponent<UISprite>();
			component.width = (int)num2;
			component.height = (int)(num3 - (float)(num / 2));
			// Shifting the grid left by num4, half the grid width less half a cell, centres the
			// columns. With num3 at 404, num5 is 118 and sets the grid top; mirrored to -112, it
			// also places the button. num6 is 132 and places the title.
			float num4 = (float)((float)col * uiGrid.cellWidth / 2f - (float)(uiGrid.cellWidth / 2));
			float num5 = num3 / 2f - (float)num * 1.5f;
			float num6 = num3 / 2f - (float)num * 1.25f;
			Vector3 localPosition = new Vector3(0f - num4, num5 - (float)(uiGrid.cellHeight / 2) - (float)(num / 5), transform2.localPosition.z);
			Vector3 localPosition2 = new Vector3(transform3.localPosition.x, 0f - (num5 - 6f), transform3.localPosition.z);
			Vector3 localPosition3 = new Vector3(transform4.localPosition.x, num6, transform4.localPosition.z);
			transform2.localPosition = localPosition;
			transform3.localPosition = localPosition2;
			transform4.localPosition = localPosition3;
		}
	}

	public void TakeAll()
	{
		// flag stays true only if every non-empty stack moved. flag2 becomes true once any stack's
		// count changed, and then stays true so the sound plays once.
		bool flag = true;
		bool flag2 = false;
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform child = grid.GetChild(i);
			if (!(child != null))
			{
				continue;
			}
			NGuiDragAndDropItem dragAndDropItem = NGuiDragAndDropContainer.GetDragAndDropItem(child);
			if (!(dragAndDropItem != null) || dragAndDropItem.itemStack.IsEmpty())
			{
				continue;
			}
			int count = dragAndDropItem.itemStack.count;
			// The count taken before the move is compared afterwards, so even a partial move
			// counts as taking something.
			if (!dragAndDropItem.MoveItemToQuickTakeTarget())
			{
				flag = false;
			}
			if (!flag2)
			{
				if (count != dragAndDropItem.itemStack.count)
				{
					flag2 = true;
				}
				else
				{
					flag2 = false;
				}
			}
		}
		if (flag2)
		{
			gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "UseActions/takeall1");
		}
		if (flag)
		{
			isTakenAll = true;
			// The close waits 0.25 s in a coroutine, and isTakenAll blocks repeat presses until
			// then.
			StartCoroutine(closeInventoryLater());
		}
	}

	protected void Update()
	{
		if (!isTakenAll && CustomInputs.Instance.isInputDown[11])
		{
			TakeAll();
		}
	}

	protected IEnumerator closeInventoryLater()
	{
		yield return new WaitForSeconds(0.25f);
		gameManager.windowManager.CloseBag();
		gameManager.windowManager.Close(LootContainerWindow.WindowName);
		isTakenAll = false;
	}

	public void OnTileEntityChanged(TileEntity _te, object _dataObject)
	{
		// Items are copied by index, so the grid must have at least as many slots as the
		// container's items array.
		InventoryField[] items = ((TileEntityLootContainer)_te).items;
		for (int i = 0; i < items.Length; i++)
		{
			SetItemInSlot(i, items[i]);
		}
	}

	public override void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		ExecuteChanges(_idx);
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		ExecuteChanges(_idx);
	}

	private void ExecuteChanges(int index)
	{
		bool isEmpty = timerTimeOut.IsEmpty();
		// Once the player changes a slot, server updates are ignored for this container;
		// SetTileEntityLootContainer(null) turns them back on.
		timerTimeOut.IgnoreServerUpdates(enable: true);
		timerTimeOut.UpdateSlot(index, items[index]);
	}
}
