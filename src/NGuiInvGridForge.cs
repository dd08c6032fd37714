/*
 * Inventory grid that shows one part of a forge (fuel, metal input, mold or output, chosen by
 * GridType) and keeps it in step with a TileEntityForge. Player edits flow out through
 * UpdateDataOnTileEntity, which writes the grid's items into the forge while ignoreEvents is set.
 * Forge changes flow back through OnTileEntityChanged into OnFxUpdate, which reloads the grid and
 * its effects. Update polls the forge every frame to animate labels and fill bars, and only the
 * fuel grid also advances the forge, once each time its timer passes.
 */
using UnityEngine;

public class NGuiInvGridForge : NGuiInvGrid, ITileEntityChangedListener
{
    /// <summary>
    /// Set on the component before Awake, which uses it to choose which labels and sprites to
    /// cache; the fields for other grid types stay null.
    /// </summary>
    public EnumForgeGridType GridType;

	private TileEntityForge tileEntityForge;

    private Transform fxLit;

    private Transform fxNotLit;

    private UILabel celsiusLabel;

    private UILabel uiLabel;

    private UILabel forgeInputMetalType;

    private UILabel forgeInputCategoryLabel;

    private UILabel sprFill;

    private UISprite itemBurningSpr;

    private UISprite previewSpr;

    private UISprite previewFillSpr;

    private UISprite previewPercentageSpr;

    /// <summary>
    /// Fuel left as seen in the mold grid's previous frame, used to spot a new item starting to
    /// burn.
    /// </summary>
    private int currentFuel;

    private int currentItemValueFuelTime;

    /// <summary>
    /// Metal forged so far as seen in the previous frame, used to spot a new cast starting.
    /// </summary>
    private int currentMetalForgedSoFar;

    private World world;

    /// <summary>
    /// True while this grid is writing to the forge, so change notifications caused by its own
    /// writes do not reload it.
    /// </summary>
    private bool ignoreEvents;

    /// <summary>
    /// Burn time of the item now burning, taken from its fuel value in OnFxUpdate; it is the
    /// denominator of the burning sprite's fill.
    /// </summary>
    private int itemValueFuelTime;
	 
	/// <summary>
	/// Forge category of the material the mold's target is made of. Input drops must match it, and
	/// null rejects every input.
	/// </summary>
	private string requirementCategory;

	private GameManager gm;

	/// <summary>
	/// Paces the fuel grid's forge ticks; Update resets it each time it has passed.
	/// </summary>
	private CountdownTimer timer = new CountdownTimer(1f);
	

	protected override void Awake()
	{
		base.Awake();
		gm = (GameManager)GameManager.FindObjectOfType(typeof(GameManager));
		world = gm.World;
		Transform window = base.transform.parent;
        // Only the fuel grid shows the lit and unlit fire and the burn-time label, and the lit
        // effect starts hidden.
        if (this.GridType == EnumForgeGridType.Fuel) {
            this.fxLit = window.Find("Background/TextureLit");
            this.fxLit.gameObject.SetActive(false);
            this.fxNotLit = window.Find("Background/TextureNotLit");
            Transform lblCelsius = window.Find("lblFuel");
            this.celsiusLabel = lblCelsius.GetComponent<UILabel>();
        }
        else if (GridType == EnumForgeGridType.Input)
        {
            Transform forgeInputHeader = window.Find("lblInput");
            forgeInputCategoryLabel = forgeInputHeader.GetComponent<UILabel>();
            forgeInputMetalType = window.Find("lblMetalType").GetComponent<UILabel>();
        }
        else if (this.GridType == EnumForgeGridType.Mold)
        {
            Transform lblUI = window.Find("lblMold");
            this.uiLabel = lblUI.GetComponent<UILabel>();
            this.itemBurningSpr = window.Find("sprItemBurning").GetComponent<UISprite>();
            this.itemBurningSpr.gameObject.SetActive(false);
            this.previewSpr = window.Find("sprPreview").GetComponent<UISprite>();
            this.previewFillSpr = window.Find("sprPreviewFilled").GetComponent<UISprite>();
            this.previewPercentageSpr = window.Find("sprPreviewPercentage").GetComponent<UISprite>();
            this.sprFill = window.Find("lblMoldCapacity").GetComponent<UILabel>();
            this.sprFill.gameObject.SetActive(false);
        }
    }

	protected void OnEnable()
	{
        // Resets visuals left over from a previous opening. OnFxUpdate with 0 (no sound bit) then
        // reloads the grid if a forge is set.
        if (this.GridType == EnumForgeGridType.Mold) {
            this.previewFillSpr.fillAmount = 0f;
        }
        if (this.GridType == EnumForgeGridType.Fuel) {
            this.fxLit.gameObject.SetActive(false);
        }
        OnFxUpdate(0);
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
		// Output grids match no branch, so drops onto them are always refused.
		bool result = false;
		if (this.GridType == EnumForgeGridType.Fuel)
		{
			result = (ItemBase.GetFuelValue(NGuiDragAndDropItemRoot.item.itemStack.itemValue) > 0);
		}
        else if (this.GridType == EnumForgeGridType.Mold)
        {
            // An item counts as a mold when it has a MoldTarget.
            result = (!ItemBase.list[NGuiDragAndDropItemRoot.item.itemStack.itemValue.type].MoldTarget.Equals(ItemValue.None));
        }
        else if (this.GridType == EnumForgeGridType.Input)
        {
            ItemValue itemValue = NGuiDragAndDropItemRoot.item.itemStack.itemValue;
            // Metal must have weight and a material category equal to the one the current mold
            // requires. With no mold the category is null, so nothing is accepted.
            result = (ItemBase.GetWeight(itemValue) > 0 && this.requirementCategory != null && this.requirementCategory.Equals(ItemBase.list[itemValue.type].MadeOfMaterial.ForgeCategory));
        }
		return result;
	}

	public override bool IsRMBPickupSingleItem()
	{
		return this.GridType == EnumForgeGridType.Output;
	}
	

	public override bool IgnoreStackLimits()
	{
		return GridType == EnumForgeGridType.Input;
	}

	protected void Update()
	{
		if (this.tileEntityForge == null)
		{
			return;
		}
        if (this.GridType == EnumForgeGridType.Fuel)
        {            
            // Only the fuel grid advances the forge, so each timer pass ticks it once, however
            // many grids exist.
            if (timer.HasPassed())
            {
                timer.Reset();                
                this.tileEntityForge.UpdateTick(world);
            }            
            int num1 = this.tileEntityForge.GetFuelLeft(GameClient.Instance.TotalTicks) + this.tileEntityForge.GetFuelInStorage();
            // Total remaining fuel, burning plus stored, is split by 60 into a quotient and a
            // two-digit remainder; 125 shows 2 and 05.
            this.celsiusLabel.text = string.Format(Localization.Get("forgeFuelBurnTime"), (int)(num1 / 60), (num1 % 60).ToString("D2"));
        }
        else if (this.GridType == EnumForgeGridType.Input)
        {
            string iconName = this.GetMoldForgedMetalCategory();
            if(iconName != null) {
                // Capitalises the first letter to build a localisation key, so category iron gives
                // forgeInputIron.
                iconName = "forgeInput" + (char.ToUpper(iconName[0]) + iconName.Substring(1));
            }
            else {
                iconName = string.Empty;
            }
            // Stored input plus the metal now in the forge, divided by 16 and shown to one
            // decimal; 40 gives 2.5.
            float weight = (this.tileEntityForge.GetInputWeight() + this.tileEntityForge.GetCurrentMetalInForge(GameClient.Instance.TotalTicks)) / 16f;

            this.forgeInputCategoryLabel.text = string.Format(Localization.Get("forgeInputWeight"), weight.ToString("0.0"));  
            this.forgeInputMetalType.text = string.Format(Localization.Get("forgeInputType"), iconName != null?Localization.Get(iconName) : string.Empty);  
        }
        else if (this.GridType == EnumForgeGridType.Mold)
        {
            // A rise in fuel left means a new item began burning, so the bar jumps to full before
            // easing down. Zero fuel snaps it to empty.
            if (this.tileEntityForge.GetFuelLeft(GameClient.Instance.TotalTicks) > this.currentFuel)
            {
                this.itemBurningSpr.fillAmount = 1f;
            }
            if (this.tileEntityForge.GetFuelLeft(GameClient.Instance.TotalTicks) == 0)
            {
                this.itemBurningSpr.fillAmount = 0f;
            }
            this.currentFuel = this.tileEntityForge.GetFuelLeft(GameClient.Instance.TotalTicks);
            // Lerping by frame time eases the bar toward fuel left over the burning item's burn
            // time; 30 of 60 aims at 0.5.
            this.itemBurningSpr.fillAmount = Mathf.Lerp(this.itemBurningSpr.fillAmount, this.tileEntityForge.GetFuelLeft(GameClient.Instance.TotalTicks) / (float)this.itemValueFuelTime, Time.deltaTime);
            float fillCurrentTime = 0f;
            if (this.tileEntityForge.GetOutputWeight() != 0)
            {
                // A drop in forged metal means a new cast has started. fillCurrentTime is still 0
                // here, so the preview restarts empty.
                if (this.tileEntityForge.GetMetalForgedSoFar(GameClient.Instance.TotalTicks) < this.currentMetalForgedSoFar)
                {
                    previewFillSpr.fillAmount = fillCurrentTime;
                }
                this.currentMetalForgedSoFar = this.tileEntityForge.GetMetalForgedSoFar(GameClient.Instance.TotalTicks);
                // Progress is forged metal over the mold's output weight, so 24 of 48 gives 0.5.
                // The preview eases toward this value, while the percentage sprite takes it at
                // once.
                fillCurrentTime = this.tileEntityForge.GetMetalForgedSoFar(GameClient.Instance.TotalTicks) / (float)this.tileEntityForge.GetOutputWeight();
                previewFillSpr.fillAmount = Mathf.Lerp(previewFillSpr.fillAmount, fillCurrentTime, Time.deltaTime);
                this.sprFill.text = string.Format(Localization.Get("forgeMoldCapacity"), (this.tileEntityForge.GetOutputWeight() / 16f).ToString("F1"));
                this.sprFill.gameObject.SetActive(true);
            }
            else
            {
                previewFillSpr.fillAmount = 0f;
                this.sprFill.gameObject.SetActive(false);
            }
            this.previewPercentageSpr.fillAmount = fillCurrentTime;
        }
	}

	private string GetMoldForgedMetalCategory()
	{
		ItemValue itemValue = tileEntityForge.GetMold().itemValue;
        // Follows the mold to its target item and then to the target's material. Returns null when
        // there is no target or no material.
        if (!ItemBase.list[itemValue.type].MoldTarget.Equals(ItemValue.None))
        {
            ItemBase itemWeapon = ItemBase.list[ItemBase.list[itemValue.type].MoldTarget.type];
            if (itemWeapon.MadeOfMaterial != null)
            {
                return itemWeapon.MadeOfMaterial.ForgeCategory;
            }
        }
		return null;
	}	

	public void SetTileEntityForge(TileEntityForge _te)
	{
		// Registration happens only when the forge goes from null to set, and removal only when it
		// goes from set to null. ForgeWindow sets a forge on open and null on close, which keeps
		// these changes paired.
		if (_te == null && tileEntityForge != null)
		{
			tileEntityForge.listeners.Remove(this);
		}
		if (_te != null && tileEntityForge == null)
		{
			_te.listeners.Add(this);
		}
		tileEntityForge = _te;
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		// The grid's current items are written to the forge before the checks below read it.
		UpdateDataOnTileEntity();
		// Removing the mold while metal sits in the input ejects every input stack as a dropped
		// item, then stores the emptied fields.
		if (this.GridType == EnumForgeGridType.Mold && this.items[0].IsEmpty() && this.tileEntityForge.GetInputWeight() > 0)
		{
			InventoryField[] field = this.tileEntityForge.GetInput();
			EntityPlayer entityPlayerLocal = gm.World.GetLocalPlayer();
			// Drops land halfway between the player and the forge; a player at (0,0,0) and a forge
			// at (4,0,2) gives (2,0,1).
			Vector3 posDrop = entityPlayerLocal.GetPosition() + (tileEntityForge.ToWorldPos().ToVector3() - entityPlayerLocal.GetPosition()) / 2;
			for (int i = 0; i < field.Length; i++)
			{
				if (!field[i].IsEmpty())
				{
					gm.DropEntityItemServer((int)field[i].itemValue.rawData, field[i].count, posDrop, Vector3.zero, Vector3.zero, BlockConstants.DroppedItemLifetime, entityPlayerLocal.entityId);
                    	field[i].RemoveItem();
				}
			}
			this.tileEntityForge.SetInput(field);
		}

		// Removing the mold also ejects any finished output in the same way.
		if (this.GridType == EnumForgeGridType.Mold && this.items[0].IsEmpty())
		{
			if (!this.tileEntityForge.GetOutput().IsEmpty())
			{
				InventoryField field = this.tileEntityForge.GetOutput();
				EntityPlayer entityPlayerLocal = gm.World.GetLocalPlayer();
				Vector3 posDrop = entityPlayerLocal.GetPosition() + (tileEntityForge.ToWorldPos().ToVector3() - entityPlayerLocal.GetPosition()) / 2;
                gm.DropEntityItemServer((int)field.itemValue.rawData, field.count, posDrop, Vector3.zero, Vector3.zero, BlockConstants.DroppedItemLifetime, entityPlayerLocal.entityId);
				field.RemoveItem();
				this.tileEntityForge.SetOutput(field);
			}
		}
	}

	public override void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
        switch (this.GridType)
        {
            case EnumForgeGridType.Fuel:
                {
                    // Each tooltip names the first missing prerequisite. Fuel needs a mold, and
                    // then enough metal (forged, melting and input together) to reach the mold's
                    // output weight.
                    if (this.tileEntityForge.GetMold().Equals(InventoryField.Empty)) {
                        gm.ShowTooltip("ttForgeMoldRequired");
                    }
                    else if ((this.tileEntityForge.GetMetalForgedSoFar(0ul) + this.tileEntityForge.GetCurrentMetalInForge(0ul) + this.tileEntityForge.GetInputWeight()) < this.tileEntityForge.GetOutputWeight()) {
                        gm.ShowTooltip("ttForgeMetalRequired");
                    }
                    break;
                }

            case EnumForgeGridType.Input:
                {
                    // The input and mold grids check fuel (burning plus stored) first, then the
                    // mold or the metal. They play a placement sound whatever the result.
                    if ((this.tileEntityForge.GetFuelLeft(0ul) + this.tileEntityForge.GetFuelInStorage()) == 0) {
                        gm.ShowTooltip("ttForgeFuelRequired");
                    }
                    else if (this.tileEntityForge.GetMold().Equals(InventoryField.Empty)) {
                        gm.ShowTooltip("ttForgeMoldRequired");
                    }
                    this.world.GetLocalPlayer().PlayOneShot("Forge/forge_place_metal");
                    break;
                } 

            case EnumForgeGridType.Mold:
                {
                    if ((this.tileEntityForge.GetFuelLeft(0ul) + this.tileEntityForge.GetFuelInStorage()) == 0) {
                        gm.ShowTooltip("ttForgeFuelRequired");
                    }
                    else if ((this.tileEntityForge.GetMetalForgedSoFar(0ul) + this.tileEntityForge.GetCurrentMetalInForge(0ul) + this.tileEntityForge.GetInputWeight()) == 0 || (this.tileEntityForge.GetMetalForgedSoFar(0ul) + this.tileEntityForge.GetCurrentMetalInForge(0ul) + this.tileEntityForge.GetInputWeight()) < this.tileEntityForge.GetOutputWeight()) {
                        gm.ShowTooltip("ttForgeMetalRequired");
                    }
                    this.world.GetLocalPlayer().PlayOneShot("Forge/forge_place_mold");
                    break;
                } 
                
        }
		// The tooltip checks above run before this write pushes the new items to the forge.
		this.UpdateDataOnTileEntity();
		// On clients that are not the server, ClearItemStack follows the write.
		if (!Network.isServer)
		{
			ClearItemStack();
		}
	}
	

	private void UpdatePreview(ItemValue _weaponBoltType)
	{
		// The mold's target icon is drawn at half alpha as a backdrop and at full alpha on the
		// fill sprite, which Update reveals as metal is forged. With no mold, both are hidden.
		if (!_weaponBoltType.Equals(ItemValue.None)) {
            ItemBase itemWeaponBoltType = ItemBase.list[ItemBase.list[_weaponBoltType.type].MoldTarget.type];
            this.previewSpr.spriteName = itemWeaponBoltType.GetIconName(ItemBase.list[_weaponBoltType.type].MoldTarget);
            this.previewSpr.alpha = 0.5f;
            this.previewFillSpr.spriteName = itemWeaponBoltType.GetIconName(ItemBase.list[_weaponBoltType.type].MoldTarget);
            this.previewFillSpr.alpha = 1f;
        }
		else {
			this.previewSpr.alpha = 0f;
            this.previewFillSpr.alpha = 0f;
        }
    }

	/// <summary>
	/// Rebuilds the grid and its effects from the forge. _userdata must be a boxed int because it
	/// is cast with (int), and its lowest bit plays the fuel-burn sound.
	/// </summary>
	private void OnFxUpdate(object _userdata)
	{
        if (this.tileEntityForge == null)
        {
            return;
        }
        if (this.GridType == EnumForgeGridType.Fuel)
        {
            int fuel = this.tileEntityForge.GetFuelLeft(0ul) + this.tileEntityForge.GetFuelInStorage();
            // The lit effect and the die sound change only on transitions, so the sound plays once
            // when fuel runs out rather than on every update.
            if (fuel > 0 && !this.fxLit.gameObject.activeSelf)
            {
                this.fxLit.gameObject.SetActive(true);
            }
            else if (fuel == 0 && this.fxLit.gameObject.activeSelf)
            {
                this.fxLit.gameObject.SetActive(false);
                this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_fire_die");
            }
            base.SetContent(this.tileEntityForge.GetFuel());

            if (((int)_userdata & 1) != 0)
            {
                this.world.audioManager.PlayLocalOneShot(this.world.GetLocalPlayer().entityId, "Forge/forge_burn_fuel");
            }
        }
        else if (this.GridType == EnumForgeGridType.Input)
        {
            base.SetContent(this.tileEntityForge.GetInput());
            this.UpdateRequirementCategory();
        }
        else if (this.GridType == EnumForgeGridType.Mold)
        {
            InventoryField inputMoldStack = this.tileEntityForge.GetMold();
            base.SetContent(new InventoryField[]
            {
				inputMoldStack
            });
            this.UpdatePreview(this.tileEntityForge.GetMold().itemValue);
            ItemValue burningItemValue = this.tileEntityForge.GetBurningItemValue();
            if (!burningItemValue.Equals(ItemValue.None))
            {
                this.itemBurningSpr.spriteName = ItemBase.list[burningItemValue.type].GetIconName(burningItemValue);
                this.itemBurningSpr.gameObject.SetActive(true);
                // Stored for Update's burning bar; it keeps its last value while nothing is
                // burning.
                this.itemValueFuelTime = ItemBase.GetFuelValue(burningItemValue);
            }
            else
            {
                this.itemBurningSpr.gameObject.SetActive(false);
            }
        }
        else if (this.GridType == EnumForgeGridType.Output)
        {
            base.SetContent(new InventoryField[]
            {
				this.tileEntityForge.GetOutput()
            });
        }
    }

    private void UpdateRequirementCategory()
	{
        InventoryField inputMoldStack = this.tileEntityForge.GetMold();
        // Needs both a mold and a target for that mold; otherwise the category is null, which
        // blocks every input drop.
        if (!inputMoldStack.itemValue.Equals(ItemValue.None) && !ItemBase.list[inputMoldStack.itemValue.type].MoldTarget.Equals(ItemValue.None))
        {
            this.requirementCategory = ItemBase.list[ItemBase.list[inputMoldStack.itemValue.type].MoldTarget.type].MadeOfMaterial.ForgeCategory;
        }
        else
        {
            this.requirementCategory = null;
        }
    }
	

	private void UpdateDataOnTileEntity()
	{
		if (tileEntityForge == null)
		{
			return;
		}
        switch (GridType)
        {
            case EnumForgeGridType.Fuel:
                {
                    // ignoreEvents brackets each write, so notifications it raises are dropped in
                    // OnTileEntityChanged. The input case then recomputes the category, and the
                    // mold case refreshes the preview from the new item.
                    this.ignoreEvents = true;
                    this.tileEntityForge.SetFuel(items);
                    this.ignoreEvents = false;
                    break;
                } 

            case EnumForgeGridType.Input:
                {
                    this.ignoreEvents = true;
                    this.tileEntityForge.SetInput(items);
                    this.ignoreEvents = false;
                    this.UpdateRequirementCategory();
                    break;
                } 

            case EnumForgeGridType.Mold:
                {
                    this.ignoreEvents = true;
                    this.tileEntityForge.SetMold(items[0]);
                    this.UpdatePreview(items[0].itemValue);
                    this.ignoreEvents = false;
                    break;
                } 

            case EnumForgeGridType.Output:
                {
                    this.ignoreEvents = true;
                    this.tileEntityForge.SetOutput(items[0]);
                    this.ignoreEvents = false;
                    break;
                }

        }
    }
	

	public void OnTileEntityChanged(TileEntity _te, object _dataObject)
	{
		// Skips notifications caused by this grid's own writes; all others reload the grid using
		// the forge's data object.
		if (this.ignoreEvents)
		{
			return;
		}
		this.OnFxUpdate(_dataObject);
	}
}
