/*
 * Shows one inventory stack as an NGUI widget that the player can pick up, drag and drop. Awake
 * finds the child labels and sprites by name, and the private SetItemStack redraws them from
 * itemStack each time the stack or its count changes. A press reparents the widget under
 * NGuiDragAndDropItemRoot.root and stores it in the static NGuiDragAndDropItemRoot.item, which the
 * root moves with the mouse each frame; SetDragNull clears that state. While dragging,
 * isMyLastParentActive is true and the source slot is reached through myLastParent rather than the
 * current parent. Hovering fills the shared NGuiWdwInfoPopup with text built by CalculateStats.
 */
using System;
using UnityEngine;

public class NGuiDragAndDropItem : MonoBehaviour
{
	/// <summary>
	/// Stack shown by this widget; the pick, split and quick-move paths edit its count directly and
	/// then redraw with the private SetItemStack.
	/// </summary>
	public InventoryField itemStack;

	/// <summary>
	/// Slot transform the widget was lifted from when a drag began; GetNGuiDragAndDropContainer
	/// reads it only while isMyLastParentActive is true.
	/// </summary>
	public Transform myLastParent;

	public UILabel uilabelName;

	public UILabel uilabelCount;

	public UILabel uilabelId;

	public UISprite uiicon;

	public UISprite uihealth;

	public UISprite uihealthbackground;

	/// <summary>
	/// True from the press that starts a drag until SetDragNull; while set, OnPress starts no new
	/// drag and container lookup goes through myLastParent.
	/// </summary>
	private bool isMyLastParentActive;

	/// <summary>
	/// A UILabel on this object is the first name label, and a child named Name replaces it. Every
	/// other child must match a name exactly and carry the right component type. A field with no
	/// matching child keeps the value it already had.
	/// </summary>
	protected void Awake()
	{
		this.uilabelName = base.GetComponent<UILabel>();
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			if (child.name.Equals("Name") && child.gameObject.GetComponent<UILabel>() != null)
			{
				this.uilabelName = child.gameObject.GetComponent<UILabel>();
			}
			if (child.name.Equals("Id") && child.gameObject.GetComponent<UILabel>() != null)
			{
				this.uilabelId = child.gameObject.GetComponent<UILabel>();
			}
			if (child.name.Equals("Count") && child.gameObject.GetComponent<UILabel>() != null)
			{
				this.uilabelCount = child.gameObject.GetComponent<UILabel>();
			}
			if (child.name.Equals("Icon") && child.gameObject.GetComponent<UISprite>() != null)
			{
				this.uiicon = child.gameObject.GetComponent<UISprite>();
			}
			if (child.name.Equals("Health") && child.gameObject.GetComponent<UISprite>() != null)
			{
				this.uihealth = child.gameObject.GetComponent<UISprite>();
			}
			if (child.name.Equals("HealthBackground") && child.gameObject.GetComponent<UISprite>() != null)
			{
				this.uihealthbackground = child.gameObject.GetComponent<UISprite>();
			}
		}
	}

	public InventoryField GetItemStack()
	{
		return this.itemStack;
	}

	/// <summary>
	/// Lowers the count and redraws. The drag ends and the widget is destroyed only when the count
	/// reaches zero or below and this widget is the one being dragged, so a slot widget at zero
	/// stays alive.
	/// </summary>
	public void DecItemStack(int _count)
	{
		this.itemStack.count -= _count;
		this.SetItemStack();
		if (this.itemStack.count <= 0 && NGuiDragAndDropItemRoot.item == this)
		{
			this.SetDragNull();
			UnityEngine.Object.Destroy(base.transform.gameObject);
		}
	}

	public void SetItemStack(InventoryField _itemStack)
	{
		this.itemStack = _itemStack;
		this.SetItemStack();
	}

	public void SetItemStackCount(int _count)
	{
		this.itemStack.count = _count;
		this.SetItemStack();
	}

	/// <summary>
	/// Redraws every assigned part from itemStack, using the item definition at index
	/// itemValue.type. The depths stack the parts with Id 6 on top, then name 5, count 4, icon 3
	/// and health 2.
	/// </summary>
	private void SetItemStack()
	{
		ItemBase itemBase = ItemBase.list[(int)this.itemStack.itemValue.type];
		string itemName = itemBase.GetItemName(this.itemStack.itemValue);
		if (this.uilabelName)
		{
			// The name label is filled but hidden; OnHover shows it while the pointer is over the
			// widget. A UILocalize on the label also gets the raw name key.
			this.uilabelName.text = Localization.Get(itemName);
			this.uilabelName.depth = 5;
			this.uilabelName.gameObject.SetActive(false);
			if (this.uilabelName.GetComponent<UILocalize>() != null)
			{
				this.uilabelName.GetComponent<UILocalize>().key = itemName;
			}
		}
		if (this.uilabelId)
		{
			// The block instance is added only when it is non-zero, so type 12 with blockinst 3
			// shows "12, 3".
			string blockInstText = (this.itemStack.itemValue.blockinst == 0) ? string.Empty : (", " + this.itemStack.itemValue.blockinst);
			// Types at or above Block.BlockBufferSize are shown relative to it; if that size were
			// 4096, type 4100 would show as 4.
			int displayId = (this.itemStack.itemValue.type >= Block.BlockBufferSize) ? (this.itemStack.itemValue.type - Block.BlockBufferSize) : this.itemStack.itemValue.type;
			this.uilabelId.text = string.Format("{0}{1}", displayId, blockInstText);
			this.uilabelId.depth = 6;
		}
		if (this.uilabelCount)
		{
			// The count is visible only for items whose definition can stack.
			this.uilabelCount.gameObject.SetActive(itemBase.CanStack());
			this.uilabelCount.text = string.Empty + this.itemStack.count;
			this.uilabelCount.depth = 4;
		}
		if (this.uiicon)
		{
			this.uiicon.spriteName = itemBase.GetIconName(this.itemStack.itemValue);
			this.uiicon.depth = 3;
		}
		if (this.uihealth)
		{
			// The health bar and its background appear only for items with a use limit.
			// uihealthbackground is used whenever uihealth is set, so both must be assigned
			// together.
			this.uihealth.gameObject.SetActive(itemBase.MaxUseTimes > 0);
			this.uihealthbackground.gameObject.SetActive(itemBase.MaxUseTimes > 0);
			this.uihealth.depth = 2;
			if (itemBase.MaxUseTimes > 0)
			{
				// This is the fraction of uses left. With MaxUseTimes 100 and usetimes 70 it is
				// 0.3, which colours the bar yellow. Above 0.4 the bar is green, and at 0.15 or
				// below it is red.
				float healthFraction = (float)(itemBase.MaxUseTimes - this.itemStack.itemValue.usetimes) / (float)itemBase.MaxUseTimes;
				this.uihealth.fillAmount = GameUtils.MinFloat(1f, healthFraction);
				this.uihealth.color = ((healthFraction > 0.4f) ? Color.green : ((healthFraction > 0.15f) ? Color.yellow : Color.red));
			}
		}
		UIPanel panel = base.GetComponent<UIPanel>();
		// While the widget is dragged, a UIPanel on it moves to sorting order 10 and depth 4 so it
		// draws above the grids. Once applied, the sortingOrder check skips the change.
		if (panel && this.isMyLastParentActive && panel.sortingOrder != 10)
		{
			panel.sortingOrder = 10;
			panel.depth = 4;
		}
	}

	/// <summary>
	/// Makes the nearest UIGrid above this widget re-lay out its children; if there is no grid,
	/// nothing happens.
	/// </summary>
	private void RepositionMyGrid()
	{
		UIGrid grid = NGUITools.FindInParents<UIGrid>(base.gameObject);
		if (grid != null)
		{
			grid.repositionNow = true;
		}
	}

	/// <summary>
	/// Merges only into an equal ItemValue, and only when MaxStackCountIncludedWithIt accepts the
	/// new total or the container's grid ignores stack limits. The grid is checked only when the
	/// limit check fails. On false the stack is unchanged.
	/// </summary>
	public bool AddToItemStack(ItemValue _itemValue, int _count)
	{
		if (this.itemStack.itemValue.Equals(_itemValue))
		{
			if (this.itemStack.MaxStackCountIncludedWithIt(_count) || this.GetNGuiDragAndDropContainer().grid.IgnoreStackLimits())
			{
				this.itemStack.count += _count;
				this.SetItemStack(this.itemStack);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Spawns the whole stack at the local player's position through the GameManager and plays the
	/// drop sound. Destroy takes effect at the end of the frame, so SetDragNull still runs on this
	/// object. If the scene has no GameManager, nothing happens and the item stays on the cursor.
	/// </summary>
	public void DropInWorld()
	{
		GameManager gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		if (gameManager)
		{
			gameManager.DropEntityItemServer((int)this.itemStack.itemValue.rawData, this.itemStack.count, gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0.0f, 0.5f), BlockConstants.DroppedItemLifetime, gameManager.World.GetLocalPlayerId());
			gameManager.World.GetLocalPlayer().PlayOneShot("itemdropped");
			UnityEngine.Object.Destroy(base.transform.gameObject);
			this.SetDragNull();
		}
	}

	/// <summary>
	/// Ends a drag. It clears the static dragged item, turns slot colliders off, re-lays out the
	/// grid, sends CheckParent to children, and returns container lookup to the direct parent.
	/// </summary>
	private void SetDragNull()
	{
		NGuiDragAndDropItemRoot.item = null;
		NGuiInvGrid.EnableSlotColliders(false);
		this.RepositionMyGrid();
		base.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
		this.isMyLastParentActive = false;
	}

	/// <summary>
	/// While dragging, the widget sits under the drag root, so the source container comes from
	/// myLastParent; otherwise it comes from the direct parent. Either path gives null when that
	/// parent is missing.
	/// </summary>
	private NGuiDragAndDropContainer GetNGuiDragAndDropContainer()
	{
		if (this.isMyLastParentActive)
		{
			if (this.myLastParent == null)
			{
				return null;
			}
			return this.myLastParent.GetComponent<NGuiDragAndDropContainer>();
		}
		else
		{
			if (base.transform.parent != null)
			{
				return base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
			}
			return null;
		}
	}

	/// <summary>
	/// Quick-moves the whole stack.
	/// </summary>
	public bool MoveItemToQuickTakeTarget()
	{
		return this.MoveItemToQuickTakeTarget(this.itemStack.count);
	}

	/// <summary>
	/// Sends at most one definition's StackNumber of items to the container grid's quick-take grids
	/// and writes what was not moved back into the source slot. It returns true only when nothing
	/// is left and the widget is destroyed. With no container or no UiGridQuickTake, it does
	/// nothing and returns false.
	/// </summary>
	public bool MoveItemToQuickTakeTarget(int _itemCount)
	{
		if (this.GetNGuiDragAndDropContainer() != null && this.GetNGuiDragAndDropContainer().grid.UiGridQuickTake != null)
		{
			NGuiDragAndDropContainer container = this.GetNGuiDragAndDropContainer();
			int stackNumber = ItemBase.list[(int)this.itemStack.itemValue.type].StackNumber;
			// For example, a count of 150 with StackNumber 100 and a request of 150 gives
			// moveCount 100, and both leftCount and heldBackCount are 50.
			int moveCount = (_itemCount <= stackNumber) ? _itemCount : stackNumber;
			int leftCount = this.itemStack.count - moveCount;
			int heldBackCount = leftCount;
			this.itemStack.count = moveCount;
			this.SetItemStack();
			// There are two passes, the first with false as the second argument and the second
			// with true. Each pass tries UiGridQuickTake before UiGridQuickTake2, and every call
			// can lower itemStack.count through the ref.
			container.grid.UiGridQuickTake.AddItemStack(ref this.itemStack, false);
			if (this.itemStack.count > 0 && container.grid.UiGridQuickTake2 != null)
			{
				container.grid.UiGridQuickTake2.AddItemStack(ref this.itemStack, false);
			}
			if (this.itemStack.count > 0)
			{
				container.grid.UiGridQuickTake.AddItemStack(ref this.itemStack, true);
				if (this.itemStack.count > 0 && container.grid.UiGridQuickTake2 != null)
				{
					container.grid.UiGridQuickTake2.AddItemStack(ref this.itemStack, true);
					leftCount += this.itemStack.count;
				}
			}
			// A move that places everything empties the source slot.
			if (this.itemStack.count == 0 && container != null)
			{
				container.grid.OnItemRemoved(container.Index);
			}
			else
			{
				// When the stack was only partly moved, the slot keeps the held-back part plus the
				// remainder of itemStack.
				leftCount = heldBackCount + this.itemStack.count;
			}
			// Continuing the example, if all 100 were placed, leftCount stays 50 and the slot is
			// refilled with 50. If 30 stayed unplaced, the slot gets 50 + 30 = 80. The widget is
			// destroyed only at 0.
			if (leftCount == 0)
			{
				UnityEngine.Object.Destroy(base.transform.gameObject);
				return true;
			}
			// The leftover becomes a new stack in the same slot, and the grid is told about it.
			InventoryField inventoryField = new InventoryField(this.itemStack.itemValue, leftCount);
			NGuiInvGrid.SetItemInSlot(container.grid, container.gameObject, inventoryField);
			container.grid.OnItemAdded(container.Index, inventoryField);
		}
		return false;
	}

	/// <summary>
	/// The info popup hides on every press and release. A press starts a drag only when none is
	/// under way for this widget, and touch id -3, NGUI's middle mouse button, is ignored.
	/// </summary>
	protected void OnPress(bool isPressed)
	{
		NGuiWdwInfoPopup.Instance.HideNow();
		if (isPressed && UICamera.currentTouchID != -3)
		{
			NGuiDragAndDropContainer container = this.GetNGuiDragAndDropContainer();
			int pickCount = 0;
			int remainingCount = 0;
			if (!this.isMyLastParentActive)
			{
				// Shift with the left button quick-moves the whole stack, and Shift with the right
				// button moves one item. It then plays the grid's TakeSound, or else this widget's
				// UIButtonSound, and returns without starting a drag.
				if (Input.GetKey(KeyCode.LeftShift))
				{
					if (UICamera.currentTouchID == -1 || UICamera.currentTouchID == -2)
					{
						this.MoveItemToQuickTakeTarget((UICamera.currentTouchID == -1) ? this.itemStack.count : 1);
						if (container != null && container.grid != null && container.grid.TakeSound != null)
						{
							NGUITools.PlaySound(container.grid.TakeSound);
						}
						else
						{
							UIButtonSound component;
							if ((component = base.transform.GetComponent<UIButtonSound>()) != null)
							{
								NGUITools.PlaySound(component.audioClip, component.volume, component.pitch);
							}
						}
						return;
					}
				}
				// The left button lifts at most StackNumber items, so a count of 250 with
				// StackNumber 100 lifts 100 and leaves 150 in the slot.
				if (UICamera.currentTouchID == -1)
				{
					int stackNumber = ItemBase.list[(int)this.itemStack.itemValue.type].StackNumber;
					pickCount = ((this.itemStack.count <= stackNumber) ? this.itemStack.count : stackNumber);
					remainingCount = ((this.itemStack.count <= stackNumber) ? 0 : (this.itemStack.count - stackNumber));
				}
				else if (UICamera.currentTouchID == -2)
				{
					// The right button lifts one item if the grid asks for single pickup.
					// Otherwise it lifts half the stack, rounded down but at least one: a count of
					// 7 lifts 3 and leaves 4.
					if (container.grid.IsRMBPickupSingleItem())
					{
						pickCount++;
						remainingCount = this.itemStack.count - pickCount;
					}
					else
					{
						pickCount = Math.Max(1, this.itemStack.count / 2);
						remainingCount = this.itemStack.count - pickCount;
					}
				}
				// The container was looked up before the reparent. The flag is set before
				// SetItemStack runs, so the panel raise there takes effect.
				this.isMyLastParentActive = true;
				NGuiDragAndDropItemRoot.item = this;
				this.myLastParent = base.transform.parent;
				base.transform.parent = NGuiDragAndDropItemRoot.root;
				base.transform.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
				this.itemStack.count = pickCount;
				this.SetItemStack();
				if (container != null)
				{
					// The slot is emptied first; if items stayed behind, a new stack of
					// remainingCount is then put into it.
					container.grid.OnItemRemoved(container.Index);
				}
				if (remainingCount > 0)
				{
					InventoryField inventoryField = new InventoryField(this.itemStack.itemValue, remainingCount);
					NGuiInvGrid.SetItemInSlot(container.grid, container.gameObject, inventoryField);
					container.grid.OnItemAdded(container.Index, inventoryField);
				}
				// Slot colliders are switched on to receive the drop, and this widget's own
				// collider is switched off so it does not catch the pointer.
				NGuiInvGrid.EnableSlotColliders(true);
				base.collider.enabled = false;
			}
		}
	}

	/// <summary>
	/// Shows the name label while hovered, and the Id label only when the parent container's grid
	/// has IsShowItemId. The icon moves between z -1 and -2. Entering fills the popup from the name
	/// label and CalculateStats, and leaving starts the popup's fade-out.
	/// </summary>
	protected void OnHover(bool isOver)
	{
		if (this.uilabelName)
		{
			this.uilabelName.gameObject.SetActive(isOver);
		}
		if (this.uilabelId && base.transform.parent != null)
		{
			NGuiDragAndDropContainer component = base.transform.parent.GetComponent<NGuiDragAndDropContainer>();
			this.uilabelId.gameObject.SetActive(isOver && component != null && component.grid != null && component.grid.IsShowItemId);
		}
		if (this.uiicon)
		{
			this.uiicon.transform.localPosition = new Vector3(this.uiicon.transform.localPosition.x, this.uiicon.transform.localPosition.y, (float)(isOver ? -2 : -1));
		}
		if (isOver)
		{
			NGuiWdwInfoPopup.Instance.Show(Localization.Get(this.uilabelName.text), string.Empty);
			NGuiWdwInfoPopup.Instance.Header = Localization.Get(this.uilabelName.text);
			this.CalculateStats();
		}
		else
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}

	public bool IsDragging()
	{
		return this.isMyLastParentActive;
	}

	/// <summary>
	/// Builds the popup body as newline-ended lines with NGUI colour tags. The order is fixed:
	/// group, durability, attack, use action, armor, burn time, block properties, repair tools,
	/// repair amount. A null definition gives empty content.
	/// </summary>
	protected void CalculateStats()
	{
		string text = string.Empty;
		ItemBase itemBase = ItemBase.list[(int)this.itemStack.itemValue.type];
		if (itemBase == null)
		{
			NGuiWdwInfoPopup.Instance.Content = text;
			return;
		}
		if (itemBase.IsBlock())
		{
			Block block = Block.BlocksById[(int)this.itemStack.itemValue.ToBlockValue().type];
			text += string.Format("Group: {0}\n", block.GroupName);
		}
		else
		{
			text += string.Format("Group: {0}\n", itemBase.GroupName);
		}
		int maxUseTimes = itemBase.MaxUseTimes;
		float durabilityFactor = 1f;
		if (maxUseTimes > 0)
		{
			// Durability scales the damage shown; MaxUseTimes 100 with 25 uses gives 0.75.
			durabilityFactor = ((float)maxUseTimes - (float)this.itemStack.itemValue.usetimes) / (float)maxUseTimes;
			text += string.Format("Durability: [e9db68]{0}/{1}[-]\n", maxUseTimes - this.itemStack.itemValue.usetimes, maxUseTimes);
		}
		if (itemBase.AttackAction != null)
		{
			ItemActionAttack itemActionAttack = itemBase.AttackAction as ItemActionAttack;
			if (itemActionAttack != null)
			{
				float damageMultiplier = 0f;
				// The PlayerDamageGiven setting scales entity damage, with values 0 to 4 mapping
				// from 0.5x to 2x and any other value to 1x. For example, base 20 at setting 3
				// with durability 0.75 shows 22.5. Block damage gets only the durability factor.
				switch (GameStats.GetInt(EnumGameStats.PlayerDamageGiven))
				{
				case 0:
					damageMultiplier = 0.5f;
					break;
				case 1:
					damageMultiplier = 0.75f;
					break;
				case 2:
					damageMultiplier = 1f;
					break;
				case 3:
					damageMultiplier = 1.5f;
					break;
				case 4:
					damageMultiplier = 2f;
					break;
				default:
					damageMultiplier = 1f;
					break;
				}
				text += string.Format("Entity Damage: [e9db68]{0}[-]\n", itemActionAttack.GetEntityDamage() * damageMultiplier * durabilityFactor);
				text += string.Format("Block Damage: [e9db68]{0}[-]\n", itemActionAttack.GetBlockDamage() * durabilityFactor);
				text += this.getBuffDescription(itemActionAttack);
			}
		}
		if (itemBase.UseAction != null)
		{
			ItemActionEat itemActionEat = itemBase.UseAction as ItemActionEat;
			if (itemActionEat != null)
			{
				text += this.getColoredItemStat("Health", itemActionEat.GainHealth);
				text += this.getColoredItemStat("Stamina", itemActionEat.GainStamina);
				text += this.getColoredItemStat("Fullness", itemActionEat.GainFood);
				text += this.getColoredItemStat("Hydration", itemActionEat.GainWater);
				// Sickness and gas gains are negated, so a gain in either shows as a red negative
				// value.
				text += this.getColoredItemStat("Wellness", -itemActionEat.GainSickness);
				text += this.getColoredItemStat("Gassiness", -itemActionEat.GainGas);
				if (itemBase.Smell != null)
				{
					text += string.Format("Bag Smell Range: [e9db68]{0} m[-]\n", itemBase.Smell.range);
					text += string.Format("Bag Smell Str.: [e9db68]{0} m[-]\n", itemBase.Smell.strength);
					text += string.Format("Belt Smell Range: [e9db68]{0} m[-]\n", itemBase.Smell.beltRange);
					text += string.Format("Belt Smell Str.: [e9db68]{0} m[-]\n", itemBase.Smell.beltStrength);
				}
				text += this.getBuffDescription(itemActionEat);
			}
			ItemActionRepair itemActionRepair = itemBase.UseAction as ItemActionRepair;
			if (itemActionRepair != null)
			{
				text += string.Format("Block Repair: [e9db68]{0}[-]\n", itemActionRepair.GetRepairAmount());
			}
			ItemActionLearnRecipe itemActionLearnRecipe = itemBase.UseAction as ItemActionLearnRecipe;
			if (itemActionLearnRecipe != null)
			{
				text += string.Format("Title: [e9db68]{0}[-]\n", itemActionLearnRecipe.Title);
				text += string.Format("Description: [e9db68]{0}[-]\n", itemActionLearnRecipe.Description);
			}
		}
		if (itemBase.Armor != null)
		{
			text += string.Format("Gear Slot: [e9db68]{0}[-]\n", itemBase.EquipSlot.ToString());
			// Adds one protection line for each armor type index from 0 to 4, showing
			// CalcAbsorbtion's result as a percentage.
			for (int i = 0; i < 5; i++)
			{
				text += string.Format("{0} Protection: [e9db68]{1}%[-]\n", ((EnumArmorTypes)i).ToString(), Equipment.CalcAbsorbtion(this.itemStack.itemValue, Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i), EnumArmorDamageModifier.ItemDegradation) * 100f);
			}
		}
		if (itemBase.FuelValue > 0)
		{
			text += string.Format("Burn Time: [e9db68]{0}m {1}s[-]\n", itemBase.FuelValue / 60, itemBase.FuelValue % 60f);
		}
		if (itemBase.IsBlock())
		{
			Block block2 = Block.BlocksById[(int)this.itemStack.itemValue.ToBlockValue().type];
			if (block2.GetDurabilityMultiplier() > 0f)
			{
				// Hardness is the block's durability multiplier times the BlockDurabilityModifier
				// setting, and it is shown only when the multiplier is positive.
				text += string.Format("Hardness: [e9db68]{0}[-]\n", block2.GetDurabilityMultiplier() * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier));
			}
			text += string.Format("Max Load: [e9db68]{0}[-]\n", block2.Material.MaxAllowedMass);
			text += string.Format("Mass: [e9db68]{0}[-]\n", block2.Material.Mass);
			if (block2.FuelValue > 0)
			{
				text += string.Format("Burn Time: [e9db68]{0}m {1}s[-]\n", block2.FuelValue / 60, block2.FuelValue % 60f);
			}
			if (block2.Material.ForgeCategory != null)
			{
				// The first letter of the forge category is upper-cased, so iron shows as Iron.
				text += string.Format("Forge Material: [e9db68]{0}{1}[-]\n", block2.Material.ForgeCategory.Substring(0, 1).ToUpper(), block2.Material.ForgeCategory.Substring(1));
				if (block2.Weight > 0)
				{
					text += string.Format("Forge Weight: [e9db68]{0}[-]\n", block2.Weight);
				}
			}
		}
		// Repair tools are listed only for items with a use limit. A single tool shares the
		// "Repair item" line; several tools go on lines under a header.
		if (maxUseTimes > 0 && itemBase.RepairTools != null && itemBase.RepairTools.Length > 0)
		{
			if (itemBase.RepairTools.Length > 1)
			{
				text += "Repair items:\n";
			}
			else
			{
				text += "Repair item: ";
			}
			for (int j = 0; j < itemBase.RepairTools.Length; j++)
			{
				text += string.Format("[00ff00]{0}[-]\n", Localization.Get(itemBase.RepairTools[j]));
			}
		}
		if (itemBase.RepairAmount > 0)
		{
			text += string.Format("[00ff00]Repair Amount: {0}[-]\n", itemBase.RepairAmount.ToString());
		}
		NGuiWdwInfoPopup.Instance.Content = text;
	}

	/// <summary>
	/// Lists the name, chance and description of each buff action. A null or empty list gives an
	/// empty string.
	/// </summary>
	private string getBuffDescription(ItemAction _itemAction)
	{
		if (_itemAction.BuffActions == null || _itemAction.BuffActions.IsEmpty<MultiBuffClassAction>())
		{
			return string.Empty;
		}
		string text = string.Empty;
		foreach (MultiBuffClassAction current in _itemAction.BuffActions)
		{
			text += string.Format("Effect: [e9db68]{0}[-]\n", current.Class.Name);
			// Chance is scaled by 100 and rounded to the nearest whole percent, so a chance of
			// 0.3 shows 30% and 0.6 shows 60%.
			text += string.Format("Effect Chance: [e9db68]{0}%[-]\n", (int)Mathf.Floor(current.Chance * 100f + 0.5f));
			text += string.Format("Effect Description: [e9db68]{0}[-]\n", current.Class.Description);
		}
		return text;
	}

	/// <summary>
	/// Positive values are green with a plus sign and negative values are red. Zero gives no line,
	/// so stats that do not change are left out.
	/// </summary>
	protected string getColoredItemStat(string _title, int _value)
	{
		if (_value > 0)
		{
			return string.Format("{0}: [00ff00]+{1}[-]\n", _title, _value);
		}
		if (_value < 0)
		{
			return string.Format("{0}: [ff0000]{1}[-]\n", _title, _value);
		}
		return string.Empty;
	}
}
