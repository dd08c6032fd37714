/*
 * Drives one of four campfire inventory grids, chosen by GridType (fuel, input, utensil or
 * output), and keeps it in step with a shared TileEntityCampfire. Items moved in the grid reach
 * the tile entity through syncUIToTE after OnItemAdded and OnItemRemoved. Changes on the tile
 * entity come back through OnTileEntityChanged and syncTEToUI, and bSilenceEvents stops the grid's
 * own writes from echoing back. Each frame, Update refreshes the part of the screen that its grid
 * type owns: burn time and fire state for fuel, or cooking progress, count and time for output.
 * The input and output grids need their tile entity set before they are enabled, because OnEnable
 * reads it.
 */
using System;
using UnityEngine;

public class NGuiInvGridCampfire : NGuiInvGrid, ITileEntityChangedListener, INGuiButtonOnClick
{
	public EnumCampfireGridType GridType;

	public Transform lblTimeValue;

	public Transform lblCountValue;

	private TileEntityCampfire te;

	private Transform transTextureLit;

	private Transform transTextureNotLit;

	private UILabel fuelBurnTime;

	private UILabel inputAmount;

	private UILabel utensilName;

	private UILabel outputName;

	private UISprite outputPreview;

	private UISprite outputPreviewFilled;

	private UISprite burningItem;

	private UISprite previewPercentage;

	/// <summary>
	/// Fuel value of the item currently burning, taken in syncTEToUI. Update divides the remaining
	/// fuel by it to size the burning icon.
	/// </summary>
	private int burningTempItem;

	private int burningInput;

	private int burningOutput;

	private UILabel lblCountToDisplay;

	private UILabel lblTimeToDisplay;

	private World world;

	/// <summary>
	/// True only while syncUIToTE writes to the tile entity, so change notifications raised during
	/// that write are not copied back into this grid.
	/// </summary>
	private bool bSilenceEvents;

	private int InitialFuelTime;

	private string[] Ingredients;

	private NGuiListCookableItems cookableItemsList;

	private Transform btnCook;

	private UIGrid cookingGrid;

	private float totalTime;

	/// <summary>
	/// Cleared on enable so that the utensil grid lays out the ingredient slots once, in the next
	/// Update.
	/// </summary>
	private bool bUtensilerSet;

	private NGuiInvGrid invGridBag;

	private NGuiInvGrid invGridSpawn;

	private GameManager m_gameManager;

	/// <summary>
	/// One-second timer; the fuel grid calls te.UpdateTick at most once per period.
	/// </summary>
	private CountdownTimer m_clusterTimer = new CountdownTimer(1f);

	protected override void Awake()
	{
		base.Awake();
		// The parent must hold a ListCookable child with NGuiListCookableItems. Later lookups call
		// GetComponent on Find results without null checks, so every path this grid type uses must
		// exist under the parent.
		this.cookableItemsList = base.transform.parent.FindChild("ListCookable").GetComponent<NGuiListCookableItems>();
		// Uses the first GameManager found in the scene, and caches the world from it.
		this.m_gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		this.world = this.m_gameManager.World;
		this.bUtensilerSet = false;
		Transform parent = base.transform.parent;
		this.btnCook = parent.Find("btnCook");
		if (this.btnCook != null)
		{
			this.btnCook.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.GridType == EnumCampfireGridType.Fuel)
		{
			this.transTextureLit = parent.Find("Background/TextureLit");
			this.transTextureLit.gameObject.SetActive(false);
			this.transTextureNotLit = parent.Find("Background/TextureNotLit");
			Transform t = parent.Find("fuelGlobalTimer/lblFuel");
			this.fuelBurnTime = t.GetComponent<UILabel>();
			this.burningItem = parent.Find("sprItemBurning").GetComponent<UISprite>();
			this.burningItem.gameObject.SetActive(false);
		}
		else if (this.GridType == EnumCampfireGridType.Input)
		{
			this.inputAmount = parent.Find("lblInput").GetComponent<UILabel>();
		}
		else if (this.GridType == EnumCampfireGridType.Utensil)
		{
			Transform t2 = parent.Find("lblUtensil");
			this.utensilName = t2.GetComponent<UILabel>();
		}
		// These output widgets are looked up for every grid type, not only the output grid.
		Transform t3 = parent.Find("lblOutput");
		this.outputName = t3.GetComponent<UILabel>();
		this.outputPreview = parent.Find("sprPreview").GetComponent<UISprite>();
		this.outputPreviewFilled = parent.Find("sprPreviewFilled").GetComponent<UISprite>();
		this.previewPercentage = parent.Find("sprPreviewPercentage").GetComponent<UISprite>();
		if (this.lblCountValue)
		{
			this.lblCountToDisplay = this.lblCountValue.GetComponent<UILabel>();
		}
		if (this.lblTimeValue)
		{
			this.lblTimeToDisplay = this.lblTimeValue.GetComponent<UILabel>();
		}
		if (this.cookableItemsList.InvGridBag != null)
		{
			this.invGridBag = this.cookableItemsList.InvGridBag.GetComponent<NGuiInvGrid>();
		}
		if (this.cookableItemsList.InvGridQuickAccess != null)
		{
			this.invGridSpawn = this.cookableItemsList.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
		}
	}

	protected void OnEnable()
	{
		// Passing 0 pulls the tile entity's contents into the grid with no flag bits set, so
		// neither the fuel sound nor the completion sound plays.
		this.syncTEToUI(0);
		if (this.GridType == EnumCampfireGridType.Output)
		{
			// Starts the preview from the first stored item. When a recipe with positive crafting
			// time exists, the fill is set to time left divided by crafting time.
			this.updateOutputPreview(this.items[0].itemValue);
			if (this.te.GetCurrentRecipe() != null && this.te.GetCurrentRecipe().craftingTime > 0f)
			{
				this.outputPreviewFilled.fillAmount = this.te.GetCookingTimeLeft() / this.te.GetCurrentRecipe().craftingTime;
			}
		}
		if (this.GridType == EnumCampfireGridType.Fuel)
		{
			this.transTextureLit.gameObject.SetActive(false);
		}
		// The input grid picks a recipe from its ingredients only when nothing is cooking and no
		// recipe is chosen, so a recipe already in use is kept.
		if (this.GridType == EnumCampfireGridType.Input && !this.te.isCooking && this.te.GetCurrentRecipe() == null)
		{
			this.SetSelectedRecipe(this.te.GetRecipeFromInputGrid());
		}
		if (this.GridType == EnumCampfireGridType.Utensil)
		{
			this.bUtensilerSet = false;
		}
	}

	protected void HighlightInput(int _count)
	{
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t.Equals(this.btnCook))
		{
			this.Cook();
		}
	}

	public override bool IsRMBPickupSingleItem()
	{
		return true;
	}

	public override bool IgnoreStackLimits()
	{
		// Only the input grid ignores stack limits, which matches AddItemStackNoUpdate adding
		// input counts together without a cap.
		return this.GridType == EnumCampfireGridType.Input;
	}

	public void SetInputGrid(NGuiInvGridCampfire _grid)
	{
		// Called on the utensil grid with the input grid as argument. It stores the input grid's
		// GridPanel/UIGrid so syncCookingGrid can switch ingredient slots.
		this.cookingGrid = _grid.transform.FindChild("GridPanel/UIGrid").GetComponent<UIGrid>();
	}

	public override bool IsDropEnabled()
	{
		if (!base.IsDropEnabled())
		{
			return false;
		}
		if (NGuiDragAndDropItemRoot.item == null)
		{
			return false;
		}
		bool result = false;
		// Fuel accepts only items with a positive fuel value, and the utensil slot only items
		// named stick, cookingPot, cookingGrill or beaker. The input grid accepts any item. The
		// output grid accepts nothing, since result stays false.
		switch (this.GridType)
		{
		case EnumCampfireGridType.Fuel:
			result = (ItemBase.GetFuelValue(NGuiDragAndDropItemRoot.item.itemStack.itemValue) > 0);
			break;
		case EnumCampfireGridType.Utensil:
		{
			ItemValue itemValue = NGuiDragAndDropItemRoot.item.itemStack.itemValue;
			string itemName = ItemBase.list[(int)itemValue.type].GetItemName(itemValue);
			if (itemName.Equals("stick") || itemName.Equals("cookingPot") || itemName.Equals("cookingGrill") || itemName.Equals("beaker"))
			{
				result = true;
			}
			break;
		}
		case EnumCampfireGridType.Input:
			result = true;
			break;
		}
		return result;
	}

	protected void Update()
	{
		if (this.te == null)
		{
			return;
		}
		switch (this.GridType)
		{
		case EnumCampfireGridType.Fuel:
		{
			// UpdateTick runs at most once a second, and only the fuel grid drives it.
			if (this.m_clusterTimer.HasPassed())
			{
				this.m_clusterTimer.Reset();
				this.te.UpdateTick(this.world);
			}
			// The total is the current burn plus the stored fuel, split by 60 into a whole part
			// and a two-digit remainder: 125 gives 2 and 05.
			int num = this.te.GetFuelLeft(GameClient.Instance.TotalTicks) + this.te.GetFuelInStorage();
			this.fuelBurnTime.text = string.Format(Localization.Get("forgeFuelBurnTime"), num / 60, (num % 60).ToString("D2"));
			if (num <= 0)
			{
				this.burningItem.fillAmount = 0f;
				this.burningItem.color = new Color(0f, 0f, 0f, 1f);
				this.transTextureLit.gameObject.SetActive(false);
			}
			else
			{
				// The icon fill eases toward remaining fuel divided by burningTempItem, moving a
				// Time.deltaTime fraction each frame. Its grey level follows the fill.
				this.burningItem.fillAmount = Mathf.Lerp(this.burningItem.fillAmount, this.te.GetFuelLeft(GameClient.Instance.TotalTicks) / (float)this.burningTempItem, Time.deltaTime);
				this.burningItem.color = new Color(this.burningItem.fillAmount, this.burningItem.fillAmount, this.burningItem.fillAmount, 0.65f);
				this.transTextureLit.gameObject.SetActive(true);
			}
			break;
		}
		case EnumCampfireGridType.Input:
		{
			Recipe currentRecipe = this.te.GetCurrentRecipe();
			if (currentRecipe != null)
			{
				// While a recipe is chosen and either nothing cooks or the input is empty, the
				// preview shows the recipe's item. The recipe is also added to the cookable list
				// once by name.
				if (!this.te.isCooking || this.te.IsInputEmpty())
				{
					this.updateOutputPreview(currentRecipe.itemValue);
					this.totalTime += currentRecipe.craftingTime;
					if (!this.cookableItemsList.AlreadyCraftedList.Contains(currentRecipe.GetName()))
					{
						this.cookableItemsList.AddRecipe(currentRecipe);
					}
				}
			}
			break;
		}
		case EnumCampfireGridType.Utensil:
			// Runs once per enable: the grid's first item sets the ingredient slot layout, or an
			// empty field does when the grid has no slots.
			if (!this.bUtensilerSet)
			{
				if (this.items.Length > 0)
				{
					this.syncCookingGrid(this.items[0]);
				}
				else
				{
					this.syncCookingGrid(new InventoryField(ItemValue.None, 0));
				}
				this.bUtensilerSet = true;
			}
			break;
		case EnumCampfireGridType.Output:
		{
			float cookingTimeLeft = this.te.GetCookingTimeLeft();
			Recipe currentRecipe2 = this.te.GetCurrentRecipe();
			if (currentRecipe2 != null)
			{
				this.updateOutputPreview(currentRecipe2.itemValue);
			}
			else
			{
				// With no recipe, the tile entity is marked as not cooking.
				this.te.isCooking = false;
			}
			if (currentRecipe2 != null)
			{
				this.updateOutputPreview(currentRecipe2.itemValue);
				// Progress is 1 minus time left divided by crafting time: 12 left of 30 gives 0.6.
				float num3 = cookingTimeLeft / currentRecipe2.craftingTime;
				num3 = 1f - num3;
				if (this.te.isCooking)
				{
					// The fill eases up toward progress at half the frame time. If the fill is
					// already past progress, it resets to 0 and climbs again.
					if (this.outputPreviewFilled.fillAmount <= num3)
					{
						this.outputPreviewFilled.fillAmount = Mathf.Lerp(this.outputPreviewFilled.fillAmount, num3, Time.deltaTime * 0.5f);
					}
					else
					{
						this.outputPreviewFilled.fillAmount = 0f;
					}
					this.previewPercentage.fillAmount = this.outputPreviewFilled.fillAmount;
					// The value returned by RemoveRecipeFromItemStack, given CopyItems of the
					// input and 1000, is used as a batch count. Multiplied by craftingTime it
					// gives the time, and by recipe count the item count. With 3 batches, a
					// crafting time of 20 and a count of 2, the labels show 6 and 60 minus fill *
					// 20, which is 50 at fill 0.5.
					float num4 = currentRecipe2.RemoveRecipeFromItemStack(InventoryField.CopyItems(this.te.GetInput()), 1000);
					float num5 = num4 * currentRecipe2.craftingTime;
					num4 *= (float)currentRecipe2.count;
					num5 -= this.outputPreviewFilled.fillAmount * currentRecipe2.craftingTime;
					if (num5 < 0f)
					{
						num5 = 0f;
					}
					this.lblCountToDisplay.text = num4.ToString();
					// Shows minutes and seconds with the seconds zero-padded: 65 shows as 1:05, 50
					// as 0:50.
					this.lblTimeToDisplay.text = string.Format("{0}:{1}{2}", (int)num5 / 60, ((int)num5 % 60 < 10) ? "0" : string.Empty, (int)num5 % 60);
				}
				else
				{
					// When not cooking, the full time is shown with no progress subtracted.
					float num6 = currentRecipe2.RemoveRecipeFromItemStack(InventoryField.CopyItems(this.te.GetInput()), 1000);
					float num7 = num6 * currentRecipe2.craftingTime;
					num6 *= (float)currentRecipe2.count;
					this.lblCountToDisplay.text = num6.ToString();
					this.lblTimeToDisplay.text = string.Format("{0}:{1}{2}", (int)num7 / 60, ((int)num7 % 60 < 10) ? "0" : string.Empty, (int)num7 % 60);
				}
			}
			else
			{
				// Without a recipe, every output widget is reset to empty and the labels read 0
				// and 0:00.
				this.updateOutputPreview(ItemValue.None);
				this.previewPercentage.fillAmount = 0f;
				this.outputPreviewFilled.fillAmount = 0f;
				this.lblCountToDisplay.text = "0";
				this.lblTimeToDisplay.text = "0:00";
			}
			break;
		}
		}
	}

	public void putOutputInBagOrQuickAccess()
	{
		InventoryField output = this.te.GetOutput();
		if (output.IsEmpty())
		{
			return;
		}
		// The output stack is offered to invGridBag and invGridSpawn. Whatever does not fit is
		// dropped at the player, and the local copy is cleared.
		NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.invGridBag, this.invGridSpawn, ref output, null, null);
		if (!output.IsEmpty())
		{
			this.drop(output);
			output.Clear();
		}
		// The tile entity's output is emptied whether the stack fit or was dropped. Both grids are
		// refreshed afterwards because the transfer used the NoUpdate variant.
		this.te.SetOutput(new InventoryField(ItemValue.None, 0));
		this.invGridBag.UpdateContent();
		this.invGridSpawn.UpdateContent();
	}

	private void drop(InventoryField itemStack)
	{
		// Spawns the stack through the game manager at the local player's position under that
		// player's entity id, then plays the drop sound.
		this.m_gameManager.DropEntityItemServer((int)itemStack.itemValue.rawData, itemStack.count, this.m_gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, this.m_gameManager.World.GetLocalPlayer().entityId);
		this.m_gameManager.World.audioManager.PlayOneShot(this.m_gameManager.World.GetLocalPlayer().entityId, "itemdropped");
	}

	public void SetSelectedRecipe(Recipe _recipe)
	{
		// Stores the recipe on the tile entity and shows its item in the preview; null clears the
		// preview.
		this.te.SetCurrentRecipe(_recipe);
		if (_recipe != null)
		{
			this.updateOutputPreview(_recipe.itemValue);
		}
		else
		{
			this.updateOutputPreview(ItemValue.None);
		}
	}

	public void Cook()
	{
		// Checks run in order, each with its own tooltip: some ingredient present, a recipe
		// chosen, then enough fuel at the current client tick. Only after all three pass does the
		// craft sound play and te.Cook run.
		if (this.isItemStackArrayEmpty(this.te.GetInput()))
		{
			this.m_gameManager.ShowTooltip("Cannot cook; No ingredients.");
			return;
		}
		if (this.te.GetCurrentRecipe() == null)
		{
			this.m_gameManager.ShowTooltip("Cannot cook; No current recipe.");
			return;
		}
		if (!this.te.CanOperate(GameClient.Instance.TotalTicks))
		{
			this.m_gameManager.ShowTooltip("Cannot cook; Not enough fuel left.");
			return;
		}
		this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_click_craft");
		this.te.Cook();
	}

	protected bool isItemStackArrayEmpty(InventoryField[] _items)
	{
		// Returns true both for an empty array and for one whose every field is empty.
		for (int i = 0; i < _items.Length; i++)
		{
			if (!_items[i].IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	protected string getOutputType()
	{
		Recipe currentRecipe = this.te.GetCurrentRecipe();
		if (currentRecipe != null)
		{
			return ItemBase.list[(int)currentRecipe.itemValue.type].name;
		}
		return string.Empty;
	}

	public void SetTileEntityCampfire(TileEntityCampfire _te)
	{
		// Registration follows null transitions: going from a tile entity to null removes this
		// listener, and going from null to one adds it. The window controller passes the entity on
		// open and null on close, which pairs the two.
		if (_te == null && this.te != null)
		{
			this.te.listeners.Remove(this);
		}
		if (_te != null && this.te == null)
		{
			_te.listeners.Add(this);
		}
		this.te = _te;
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		switch (this.GridType)
		{
		case EnumCampfireGridType.Input:
			// The grid's contents are written to the tile entity before the recipe is re-read from
			// it, and then cooking stops.
			this.syncUIToTE();
			this.SetSelectedRecipe(this.te.GetRecipeFromInputGrid());
			this.te.isCooking = false;
			break;
		case EnumCampfireGridType.Output:
			break;
		case EnumCampfireGridType.Utensil:
			// Removing the utensil first sends the ingredients to the bag. Then the recipe is
			// recomputed and the slot layout is reset from the grid's first item.
			this.moveIngredientsToBag();
			this.SetSelectedRecipe(this.te.GetRecipeFromInputGrid());
			this.te.isCooking = false;
			this.syncCookingGrid(this.items[0]);
			break;
		}
		// A final sync writes this grid's contents to the tile entity for every grid type,
		// including output.
		this.syncUIToTE();
	}

	private void moveIngredientsToBag()
	{
		InventoryField[] input = this.te.GetInput();
		for (int i = 0; i < input.Length; i++)
		{
			// Each non-empty input stack is offered to invGridBag and invGridSpawn. Slots that
			// were empty, and stacks that moved fully, are reset to default; partial leftovers
			// stay in the input.
			if (input[i].IsEmpty())
			{
				input[i] = default(InventoryField);
			}
			else
			{
				NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.invGridBag, this.invGridSpawn, ref input[i], null, null);
				if (input[i].IsEmpty())
				{
					input[i] = default(InventoryField);
				}
			}
		}
		this.invGridBag.UpdateContent();
		this.invGridSpawn.UpdateContent();
	}

	public Recipe GetCraftableRecipe()
	{
		return this.te.GetCurrentRecipe();
	}

	public override void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		switch (this.GridType)
		{
		case EnumCampfireGridType.Fuel:
			// Placing fuel reminds about a missing utensil first, then about missing ingredients.
			if (this.te.GetUtensil().Equals(InventoryField.EMPTY))
			{
				this.m_gameManager.ShowTooltip("ttCampfireUtensilRequired");
			}
			else if (this.te.IsInputEmpty())
			{
				this.m_gameManager.ShowTooltip("ttCampfireIngredientsRequired");
			}
			break;
		case EnumCampfireGridType.Input:
		{
			// The new ingredient is written to the tile entity first, so GetRecipeFromInputGrid
			// sees it.
			this.syncUIToTE();
			Recipe recipeFromInputGrid = this.te.GetRecipeFromInputGrid();
			this.SetSelectedRecipe(recipeFromInputGrid);
			if (recipeFromInputGrid != null && !this.te.isCooking)
			{
				if (!this.te.GetOutput().IsEmpty())
				{
					InventoryField output = this.te.GetOutput();
					// If the output holds a different item type than the new recipe makes, the
					// output is moved out through putOutputInBagOrQuickAccess.
					if (output.itemValue.type != recipeFromInputGrid.itemValue.type)
					{
						Log.Out("Not the same item!");
						this.putOutputInBagOrQuickAccess();
					}
				}
				this.totalTime += recipeFromInputGrid.craftingTime;
				if (!this.cookableItemsList.AlreadyCraftedList.Contains(recipeFromInputGrid.GetName()))
				{
					this.cookableItemsList.AddRecipe(recipeFromInputGrid);
				}
			}
			this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_place_ingrediant");
			// The tooltips check fuel first, then the utensil.
			if (this.te.GetFuel().Equals(InventoryField.EMPTY))
			{
				this.m_gameManager.ShowTooltip("ttCampfireFuelRequired");
			}
			else if (this.te.GetUtensil().Equals(InventoryField.EMPTY))
			{
				this.m_gameManager.ShowTooltip("ttCampfireUtensilRequired");
			}
			break;
		}
		case EnumCampfireGridType.Utensil:
			if (this.te.GetFuel().Equals(InventoryField.EMPTY))
			{
				this.m_gameManager.ShowTooltip("ttCampfireFuelRequired");
			}
			else if (this.te.IsInputEmpty())
			{
				this.m_gameManager.ShowTooltip("ttCampfireIngredientsRequired");
			}
			// The utensil grid is reset to hold only the added stack, and the ingredient slots
			// follow its type.
			this.SetContent(new InventoryField[]
			{
				_itemStack
			});
			this.syncCookingGrid(_itemStack);
			break;
		case EnumCampfireGridType.Output:
			this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_complete_item");
			break;
		}
		this.syncUIToTE();
	}

	protected void syncCookingGrid(InventoryField _itemStack)
	{
		// With no slot children there is nothing to lay out. Otherwise at least four children are
		// needed, because children 0 to 3 are toggled below.
		if (this.cookingGrid.transform.childCount == 0)
		{
			return;
		}
		ItemBase itemBase = ItemBase.list[(int)_itemStack.itemValue.type];
		string text = itemBase.GetItemName(_itemStack.itemValue);
		if (text == null)
		{
			text = string.Empty;
		}
		// A pot, grill or beaker shows all four ingredient slots, and a stick shows only the first
		// with the grid shifted. Any other name, including a null one read as empty, hides all
		// four.
		if (text.Equals("cookingPot"))
		{
			this.cookingGrid.maxPerLine = 2;
			this.cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
			this.cookingGrid.transform.localPosition = Vector3.zero;
		}
		else if (text.Equals("stick"))
		{
			this.cookingGrid.maxPerLine = 2;
			this.cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(1).gameObject.SetActive(false);
			this.cookingGrid.transform.GetChild(2).gameObject.SetActive(false);
			this.cookingGrid.transform.GetChild(3).gameObject.SetActive(false);
			this.cookingGrid.transform.localPosition = new Vector3(71f, -45f, 0f);
		}
		else if (text.Equals("cookingGrill"))
		{
			this.cookingGrid.maxPerLine = 2;
			this.cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
			this.cookingGrid.transform.localPosition = Vector3.zero;
		}
		else if (text.Equals("beaker"))
		{
			this.cookingGrid.maxPerLine = 2;
			this.cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
			this.cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
			this.cookingGrid.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			this.cookingGrid.maxPerLine = 2;
			this.cookingGrid.transform.GetChild(0).gameObject.SetActive(false);
			this.cookingGrid.transform.GetChild(1).gameObject.SetActive(false);
			this.cookingGrid.transform.GetChild(2).gameObject.SetActive(false);
			this.cookingGrid.transform.GetChild(3).gameObject.SetActive(false);
			this.cookingGrid.transform.localPosition = Vector3.zero;
		}
		// After the layout, the grid is repositioned, this grid's content is set to the utensil
		// and the cookable list is refreshed.
		this.cookingGrid.Reposition();
		this.SetContent(new InventoryField[]
		{
			_itemStack
		});
		this.cookableItemsList.UpdateCookableItems();
	}

	protected void updateOutputPreview(ItemValue _output)
	{
		if (!_output.Equals(ItemValue.None))
		{
			ItemBase itemBase = ItemBase.list[(int)_output.type];
			this.outputName.text = Localization.Get(itemBase.name);
			this.outputPreview.spriteName = itemBase.GetIconName(_output);
			// Two stacked sprites share the icon: the plain one at half alpha as a backdrop, and
			// the filled one at full alpha, whose fillAmount shows progress.
			this.outputPreview.alpha = 0.5f;
			this.outputPreviewFilled.spriteName = itemBase.GetIconName(_output);
			this.outputPreviewFilled.alpha = 1f;
		}
		else
		{
			// ItemValue.None hides both sprites and clears the name.
			this.outputName.text = string.Empty;
			this.outputPreview.spriteName = string.Empty;
			this.outputPreviewFilled.spriteName = string.Empty;
			this.outputPreview.alpha = 0f;
			this.outputPreviewFilled.alpha = 0f;
		}
	}

	protected void syncTEToUI(object _dataObject)
	{
		if (this.te == null)
		{
			return;
		}
		switch (this.GridType)
		{
		case EnumCampfireGridType.Fuel:
		{
			int fuelLeft = this.te.GetFuelLeft(0uL) + this.te.GetFuelInStorage();
			// The lit texture follows fuel: it turns on when any fuel remains. It turns off, with
			// the fire-die sound, only when fuel is exactly 0 while it was lit.
			if (fuelLeft > 0 && !this.transTextureLit.gameObject.activeSelf)
			{
				this.transTextureLit.gameObject.SetActive(true);
			}
			else if (fuelLeft == 0 && this.transTextureLit.gameObject.activeSelf)
			{
				this.transTextureLit.gameObject.SetActive(false);
				this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_fire_die");
			}
			this.SetContent(this.te.GetFuel());
			// _dataObject must be a boxed int, since it is unboxed here. Bit 1 plays the burn
			// sound.
			if (((int)_dataObject & 1) != 0)
			{
				this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_burn_fuel");
			}
			ItemValue burningItemValue = this.te.GetBurningItemValue();
			// The burning item's icon is shown, and its fuel value is kept as the divisor for
			// Update's fill.
			if (!burningItemValue.Equals(ItemValue.None))
			{
				this.burningItem.spriteName = ItemBase.list[(int)burningItemValue.type].GetIconName(burningItemValue);
				this.burningItem.gameObject.SetActive(true);
				this.burningTempItem = ItemBase.GetFuelValue(burningItemValue);
			}
			else
			{
				this.burningItem.gameObject.SetActive(false);
			}
			break;
		}
		case EnumCampfireGridType.Input:
			this.SetContent(this.te.GetInput());
			break;
		case EnumCampfireGridType.Utensil:
			this.SetContent(new InventoryField[]
			{
				this.te.GetUtensil()
			});
			break;
		case EnumCampfireGridType.Output:
			this.SetContent(new InventoryField[]
			{
				this.te.GetOutput()
			});
			// In the output grid, bit 4 plays the completion sound.
			if (((int)_dataObject & 4) != 0)
			{
				this.world.audioManager.PlayOneShot(this.world.GetLocalPlayer().entityId, "Campfire/campfire_complete_item");
			}
			break;
		}
	}

	public void SetInput(InventoryField[] _items)
	{
		// Null is ignored. Only the input grid accepts the array, writing it to both the tile
		// entity and the grid.
		if (_items == null)
		{
			return;
		}
		if (this.GridType.Equals(EnumCampfireGridType.Input))
		{
			this.te.SetInput(_items);
			this.SetContent(_items);
		}
	}

	protected void syncUIToTE()
	{
		if (this.te == null)
		{
			return;
		}
		switch (this.GridType)
		{
		case EnumCampfireGridType.Fuel:
			// Each write to the tile entity is wrapped in bSilenceEvents, so OnTileEntityChanged
			// ignores notifications raised during it.
			this.bSilenceEvents = true;
			this.te.SetFuel(this.items);
			this.bSilenceEvents = false;
			break;
		case EnumCampfireGridType.Input:
			this.bSilenceEvents = true;
			this.te.SetInput(this.items);
			this.bSilenceEvents = false;
			break;
		case EnumCampfireGridType.Utensil:
			this.bSilenceEvents = true;
			// Utensil and output grids hold a single slot, so only the first item is written.
			this.te.SetUtensil(this.items[0]);
			this.bSilenceEvents = false;
			break;
		case EnumCampfireGridType.Output:
			this.bSilenceEvents = true;
			this.te.SetOutput(this.items[0]);
			this.bSilenceEvents = false;
			break;
		}
	}

	public override int AddItemStackNoUpdate(InventoryField _itemStack)
	{
		int result = -1;
		switch (this.GridType)
		{
		case EnumCampfireGridType.Fuel:
			result = base.AddItemStackNoUpdate(_itemStack);
			break;
		case EnumCampfireGridType.Output:
			result = base.AddItemStackNoUpdate(_itemStack);
			break;
		case EnumCampfireGridType.Utensil:
			result = base.AddItemStackNoUpdate(_itemStack);
			break;
		case EnumCampfireGridType.Input:
			// The input grid scans slots in order and uses whichever match comes first. An empty
			// slot takes the whole stack; a slot holding an item of the same name gets the count
			// added with no limit. With slots [A, empty, B], adding B lands in slot 1, not slot 2.
			// A result of -1 means no slot was found.
			for (int i = 0; i < this.items.Length; i++)
			{
				if (this.items[i].IsEmpty())
				{
					this.items[i] = _itemStack;
					result = i;
					break;
				}
				if (ItemBase.list[(int)_itemStack.itemValue.type].name.Equals(ItemBase.list[(int)this.items[i].itemValue.type].name))
				{
					this.items[i].count += _itemStack.count;
					result = i;
					break;
				}
			}
			break;
		}
		return result;
	}

	public void OnTileEntityChanged(TileEntity _te, object _dataObject)
	{
		// Pulls tile entity changes into the grid unless this grid caused them through syncUIToTE.
		if (!this.bSilenceEvents)
		{
			this.syncTEToUI(_dataObject);
		}
	}
}
