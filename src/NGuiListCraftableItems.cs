/*
 * Builds the crafting window's recipe list for the selected category and search text, and feeds
 * the chosen recipe into the crafting grid. The list is rebuilt when it is enabled, when the
 * category or search changes, and when the bag or belt grid reports an added or removed item. Each
 * rebuild ranks and colors recipes using per-item totals of bag, belt and dragged-item contents.
 * Selecting a recipe returns what the crafting grid held, takes the ingredients from a combined
 * bag-and-belt array, writes each half back to its grid and places the ingredients in the crafting
 * grid. Category buttons route clicks and hover through this object, which also tracks the
 * selected button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class NGuiListCraftableItems : NGuiList, INGuiButtonOnClick, INGuiButtonOnHover, IInvGridChangedListener
{
    public Color ColorCrafted;

    public Color ColorNotCrafted;

    public Color ColorHeader;

    public Transform btnScrap;

    public Transform btnBuild;

    public Transform btnResources;

    public Transform btnGuns;

    public Transform btnTools;

    public Transform btnCooking;

    public Transform btnMedicine;

    public Transform btnClothing;

    public Transform btnForging;

    public Transform btnFurniture;

    public Transform btnMisc;

    public Transform InvGridCraftingGrid;

    public Transform InvGridBag;

    public Transform InvGridQuickAccess;

    public Transform inputSearch;

    public AudioClip ClickItemSound;

    private List<string> availableRecipeList = new List<string>();

    private Dictionary<string, Recipe> recipesDictionary = new Dictionary<string, Recipe>();

    /// <summary>
    /// Starts on the category that Awake marks as selected through btnScrap; the string is compared
    /// with item and block group names and is also shown as the header text.
    /// </summary>
    private string selectedCategory = "Scrap and Repair";

    /// <summary>
    /// Lowercased search text, or null when the field is empty, which turns the name filter off.
    /// </summary>
    private string searchText;

    private NGuiInvGridCrafting invGridCrafting;

    private NGuiInvGrid invGridBag;

    private NGuiInvGrid invGridQuickAccess;

    private GameManager gameManager;

    protected override void Awake()
    {
        base.Awake();
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        if (InvGridCraftingGrid != null)
        {
            invGridCrafting = InvGridCraftingGrid.GetComponent<NGuiInvGridCrafting>();
        }

        if (InvGridBag != null)
        {
            invGridBag = InvGridBag.GetComponent<NGuiInvGrid>();
            // Listening on both bag and belt means any change to their contents rebuilds the list.
            invGridBag.AddChangeListener(this);
        }

        if (InvGridQuickAccess != null)
        {
            invGridQuickAccess = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
            invGridQuickAccess.AddChangeListener(this);
        }

        if (btnScrap != null)
        {
            // Each category button reports clicks and hover to this object, and NGuiButtonOnClick
            // then matches the button by its transform.
            btnScrap.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnScrap.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnBuild != null)
        {
            btnBuild.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnBuild.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnResources != null)
        {
            btnResources.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnResources.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnGuns != null)
        {
            btnGuns.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnGuns.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnTools != null)
        {
            btnTools.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnTools.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnCooking != null)
        {
            btnCooking.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnCooking.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnMedicine != null)
        {
            btnMedicine.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnMedicine.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnClothing != null)
        {
            btnClothing.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnClothing.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnForging != null)
        {
            btnForging.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnForging.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnFurniture != null)
        {
            btnFurniture.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnFurniture.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        if (btnMisc != null)
        {
            btnMisc.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            btnMisc.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
        }

        IsLocalized = true;
        // Needs btnScrap and a child named Buttons to exist, since selectButton uses them without
        // a check.
        selectButton(btnScrap);
    }


    protected void Update()
    {
        if (inputSearch != null)
        {
            // Copies the search field's focus into the crafting window's input flag on every
            // frame.
            gameManager.windowManager.GetWindow(CraftingWindow.WindowName).isInputActive = inputSearch.GetComponent<UIInput>().isSelected;
        }
    }


    protected void OnEnable()
    {

        // Rebuilds on every enable, so the list reflects inventory changes made while the window
        // was hidden.
        updateContent();
    }

    public void SetCategory(string category)
    {
        selectedCategory = category;
        updateContent();
    }


    public void OnSearchFieldChanged()
    {
        // Lowercased so that updateContent can match it against lowercased localized names.
        searchText = UIInput.current.value.ToLower();
        if (searchText.IsEmpty())
        {
            searchText = null;
        }

        updateContent();
    }


    private void updateContent()
    {
        List<NGuiListItem> newContent = new List<NGuiListItem>();
        // The first row is always a header showing the category name; it is tagged Header so that
        // selecting it clears the recipe.
        NGuiListItem header = new NGuiListItem(selectedCategory, ColorHeader, NGUIText.Alignment.Center);
        header.userData = new ListItemData(CraftState.Header, null, null);
        newContent.Add(header);

        bool showAll = true;

        // Computed once per rebuild and reused by the filter, the sort and the coloring below.
        var sumOfItems = GetSumOfItems();

        // recipes block - add recipes in order: can be crafted -> already crafted -> by name
        // consider search filter if needed
        List<Recipe> recipes = CraftingManager.GetRecipes().Where(r =>
        {
            // A block is categorised by the group of the block looked up by the recipe's name; any
            // other item is categorised by its own item group.
            bool isInSelectedCategory = ItemBase.list[r.itemValue.type].IsBlock()
                ? Block.BlocksById[Block.GetBlockValueByName(r.GetName()).type].GroupName.Equals(selectedCategory)
                : ItemBase.list[r.itemValue.type].GroupName.Equals(selectedCategory);
            // The recipe is kept only if it is in the category, has an empty crafting area, is not
            // a forge wildcard, and its localized name contains the search text when one is set.
            return (isInSelectedCategory && r.craftingArea.Equals(string.Empty) && !r.wildcardForgeCategory && (showAll || r.CanBeCraftedWith(sumOfItems) || CraftingManager.AlreadyCraftedList.Contains(r.GetName())) && (searchText == null || Localization.Get(r.GetName()).ToLower().Contains(searchText)));
        }
        ).ToList();
        // Descending order on a bool puts true first: craftable recipes come first, then
        // already-crafted ones among equals, then names in alphabetical order; an uncrafted but
        // craftable recipe comes before a crafted one that lacks ingredients.
        IOrderedEnumerable<Recipe> sortedRecipes = recipes
                                                  .OrderByDescending(r => r.CanBeCraftedWith(sumOfItems))
                                                  .ThenByDescending(r => CraftingManager.AlreadyCraftedList.Contains(r.GetName()))
                                                  .ThenBy(r => Localization.Get(r.GetName()));

        recipes = sortedRecipes.ToList();

        for (int i = 0; i < recipes.Count; i++)
        {
            string recipeName = recipes[i].GetName();
            Recipe recipe = recipes[i];
            // Multiplying a Color also scales its alpha, so the dimmed colors get alpha set back
            // to 1.
            Color unknownRecipeColor = ColorNotCrafted * 0.7f;
            unknownRecipeColor.a = 1.0f;
            Color unavailableRecipeColor = ColorCrafted * 0.6f;
            unavailableRecipeColor.a = 1.0f;
            Color itemColor = unknownRecipeColor;

            bool alreadyCrafted = CraftingManager.AlreadyCraftedList.Contains(recipeName);
            bool available = recipe.CanBeCraftedWith(sumOfItems);

            // Color precedence runs forge wildcard, crafted and available, crafted but
            // unavailable, then available; a recipe that is neither crafted nor available keeps
            // the dimmed unknown color.
            if (recipe.wildcardForgeCategory)
            {
                itemColor = ColorHeader;
            }
            else if (alreadyCrafted && available)
            {
                itemColor = ColorCrafted;
            }
            else if (alreadyCrafted && !available)
            {
                itemColor = unavailableRecipeColor;
            }
            else if (available)
            {
                itemColor = ColorNotCrafted;
            }

            NGuiListItem item = new NGuiListItem(string.Format("{0}", Localization.Get(recipeName)), itemColor);

            // The state records only whether the recipe was crafted; availability shows only in
            // the color.
            item.userData = new ListItemData(alreadyCrafted ? CraftState.Crafted : CraftState.NotCrafted, recipeName, recipe);
            newContent.Add(item);
            availableRecipeList.Add(recipes[i].GetName());
        }

        // fake recipes for weapon breakdown and repair
        if (selectedCategory == "Scrap and Repair")
        {
            // These two action rows carry no recipe; OnSelected recognises them by their state.
            NGuiListItem itemBreakdown = new NGuiListItem(string.Format("{0}", Localization.Get("breakdownWeapon")), ColorNotCrafted);
            NGuiListItem itemRepair = new NGuiListItem(string.Format("{0}", Localization.Get("repairWeapon")), ColorNotCrafted);
            itemBreakdown.userData = new ListItemData(CraftState.Breakdown);
            itemRepair.userData = new ListItemData(CraftState.Repair);
            newContent.Add(itemBreakdown);
            newContent.Add(itemRepair);

            // The 0/1 keys put crafted-and-available recipes first, then crafted-but-unavailable
            // ones, then the rest; LINQ ordering is stable, so ties keep the order GetRecipes
            // returned.
            List<Recipe> wildcardRecipes = CraftingManager.GetRecipes().Where(r => r.craftingArea.Equals(string.Empty) && r.wildcardForgeCategory).OrderBy(r => (CraftingManager.AlreadyCraftedList.Contains(r.GetName()) && r.CanBeCraftedWith(sumOfItems)) ? 0 : 1).ThenBy(r => (CraftingManager.AlreadyCraftedList.Contains(r.GetName()) && !r.CanBeCraftedWith(sumOfItems)) ? 0 : 1).ToList();

            foreach (var recipe in wildcardRecipes)
            {
                string recipeName = recipe.GetName();
                bool alreadyCrafted = CraftingManager.AlreadyCraftedList.Contains(recipeName);
                NGuiListItem item = new NGuiListItem(string.Format("{0}", Localization.Get(recipeName)), recipe.wildcardForgeCategory ? ColorNotCrafted : alreadyCrafted ? ColorCrafted : ColorNotCrafted);
                item.userData = new ListItemData(alreadyCrafted ? CraftState.Crafted : CraftState.NotCrafted, recipeName, recipe);

                newContent.Add(item);
            }
        }

        // Replaces the whole list in one call with the rows built above.
        SetContent(newContent.ToArray(), false);
    }


    /// <summary>
    /// Sum all the <see cref="ItemValue"/>s of Player's bag and QuickStack inventories.
    /// </summary>
    private Dictionary<ItemValue, int> GetSumOfItems() 
    {
        //  sum of items in bag, belt and dragged item
        Dictionary<ItemValue, int> sumOfItems = new Dictionary<ItemValue, int>();

        // Counts are keyed by ItemValue equality, so matching stacks in different slots add up: 10
        // of an item in the bag plus 5 on the belt gives 15. Empty slots are not skipped.
        foreach (InventoryField bagItem in invGridBag.GetItemStack())
        {
            if (sumOfItems.ContainsKey(bagItem.itemValue))
            {
                sumOfItems[bagItem.itemValue] += bagItem.count;
            }
            else
            {
                sumOfItems[bagItem.itemValue] = bagItem.count;
            }
        }

        foreach (InventoryField invGridItem in invGridQuickAccess.GetItemStack())
        {
            if (sumOfItems.ContainsKey(invGridItem.itemValue))
            {
                sumOfItems[invGridItem.itemValue] += invGridItem.count;
            }
            else
            {
                sumOfItems[invGridItem.itemValue] = invGridItem.count;
            }
        }

        // item currently dragged
        if (NGuiDragAndDropItemRoot.item != null)
        {
            // The stack being dragged sits in no grid while it is held, so it is added here to
            // keep it in the totals.
            InventoryField draggedItem = NGuiDragAndDropItemRoot.item.itemStack;
            if (sumOfItems.ContainsKey(draggedItem.itemValue))
            {
                sumOfItems[draggedItem.itemValue] += draggedItem.count;
            }
            else
            {
                sumOfItems[draggedItem.itemValue] = draggedItem.count;
            }
        }
        return sumOfItems; 
    }


    /// <summary>
    /// Marks the recipe as crafted and recolors the first row whose text equals the recipe name,
    /// without rebuilding the list.
    /// </summary>
    public void AddRecipe(Recipe _r)
    {
        string recipeName = _r.GetName();
        CraftingManager.AlreadyCraftedList.Add(recipeName);
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i].text.Equals(recipeName))
            {
                content[i].color = ColorCrafted;
                if (content[i].uiLabel)
                {
                    content[i].uiLabel.color = ColorCrafted;
                }

                // ListItemData is a struct, so the boxed value is unboxed, changed and stored
                // back; changing the unboxed copy alone would leave the row's data as it was.
                ListItemData temp = (ListItemData)content[i].userData;
                temp.State = CraftState.Crafted;
                content[i].userData = temp;
                break;
            }
        }
    }

    private void ReturnItemsFromCraftingGrid()
    {
        for (int i = 0; i < invGridCrafting.GetItemStack().Length; i++)
        {
            InventoryField item = invGridCrafting.GetItemStack()[i];
            // Cells are handed back only when the crafted-item cell was not placed by the user;
            // each nonempty cell goes to the bag first, then the belt, and any leftover is dropped
            // at the player.
            if (!invGridCrafting.uiInvGridCraftedItem.IsItemPlacedByUser())
            {
                if (!item.IsEmpty())
                {
                    NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(invGridBag, invGridQuickAccess, ref item, null, null);
                }

                if (!item.IsEmpty())
                {
                    dropItemStack(item);
                }
            }
        }

        // Cleared after the loop, so every cell is read before it is emptied.
        invGridCrafting.ClearItemStack();

        // update player bag / belt
        invGridBag.UpdateContent();
        invGridQuickAccess.UpdateContent();
    }

    private void dropItemStack(InventoryField itemStack)
    {
        // Drops the whole stack at the local player's position under that player's entity id,
        // using the shared dropped-item lifetime, and plays the drop sound.
        gameManager.DropEntityItemServer((int)itemStack.itemValue.rawData, itemStack.count, gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, gameManager.World.GetLocalPlayer().entityId);
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayer().entityId, "itemdropped");
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // Maps the clicked transform to a category string, which is the group name recipes are
        // filtered by; a transform that matches no button changes nothing.
        if (_t.Equals(btnScrap))
        {
            SetCategory("Scrap and Repair");
            selectButton(btnScrap);
        }
        else if (_t.Equals(btnBuild))
        {
            SetCategory("Building");
            selectButton(btnBuild);
        }
        else if (_t.Equals(btnResources))
        {
            SetCategory("Resources");
            selectButton(btnResources);
        }
        else if (_t.Equals(btnGuns))
        {
            SetCategory("Ammo/Weapons");
            selectButton(btnGuns);
        }
        else if (_t.Equals(btnTools))
        {
            SetCategory("Tools/Traps");
            selectButton(btnTools);
        }
        else if (_t.Equals(btnCooking))
        {
            SetCategory("Food/Cooking");
            selectButton(btnCooking);
        }
        else if (_t.Equals(btnMedicine))
        {
            SetCategory("Medicine");
            selectButton(btnMedicine);
        }
        else if (_t.Equals(btnClothing))
        {
            SetCategory("Clothing");
            selectButton(btnClothing);
        }
        else if (_t.Equals(btnForging))
        {
            SetCategory("Forging/Molds");
            selectButton(btnForging);
        }
        else if (_t.Equals(btnFurniture))
        {
            SetCategory("Furniture/Decor");
            selectButton(btnFurniture);
        }
        else if (_t.Equals(btnMisc))
        {
            SetCategory("Miscellaneous");
            selectButton(btnMisc);
        }
    }

    public void NGuiButtonOnHover(Transform _t, bool _isOver)
    {
        toggleHighlightButton(_t, _isOver);
    }

    private void selectButton(Transform t)
    {
        // Every child of Buttons must have a Selection child and a UIButton; all are reset to
        // white before t is marked.
        Transform buttonsGrid = transform.FindChild("Buttons");
        foreach (Transform b in buttonsGrid)
        {
            b.FindChild("Selection").gameObject.SetActive(false);
            b.GetComponent<UIButton>().defaultColor = Color.white;
        }

        t.FindChild("Selection").gameObject.SetActive(true);
        // Using the hover color as the default keeps the chosen button looking hovered after the
        // pointer leaves.
        t.GetComponent<UIButton>().defaultColor = t.GetComponent<UIButton>().hover;
    }

    private void toggleHighlightButton(Transform t, bool show)
    {
        // Expects each hovered button to have a child named Highlight.
        t.FindChild("Highlight").gameObject.SetActive(show);
    }

    protected override void OnSelected(int _idx, string _text)
    {
        // Without a crafting grid or a bag grid there is nothing to fill, so the click is ignored.
        if (invGridCrafting == null)
        {
            return;
        }

        if (invGridBag == null)
        {
            return;
        }

        if (_text.IndexOf(" (") > -1)
        {
            // Cuts the text at the first " (", so "Name (x)" becomes "Name".
            _text = _text.Substring(0, _text.IndexOf(" ("));
        }

        if (ClickItemSound != null)
        {
            NGUITools.PlaySound(ClickItemSound);
        }

        // The row's state picks the action: breakdown and repair show a tooltip, clear the recipe
        // and highlight a grid, and the header only clears the recipe.
        ListItemData dataOfClickedItem = (ListItemData)content[_idx].userData;
        if (dataOfClickedItem.State == CraftState.Breakdown)
        {
            gameManager.ShowTooltip("ttBreakdownWeapon");
            invGridCrafting.SetSelectedRecipe(null);
            invGridCrafting.HightlightCraftedGrid();
            return;
        }
        else if (dataOfClickedItem.State == CraftState.Repair)
        {
            gameManager.ShowTooltip("ttRepairWeapon");
            invGridCrafting.SetSelectedRecipe(null);
            invGridCrafting.HightlightCraftingGrid();
            return;
        }
        else if (dataOfClickedItem.State == CraftState.Header)
        {
            invGridCrafting.SetSelectedRecipe(null);
            return;
        }

        // Guards rows that carry no recipe, such as those built with the shorter ListItemData
        // constructors.
        if (dataOfClickedItem.Recipe == null)
        {
            return; 
        }

        //outline recipe in crafting grid
        invGridCrafting.OutlineRecipe(dataOfClickedItem.Recipe);

        InventoryField[] itemStackBag = invGridBag.GetItemStack();
        InventoryField[] itemStackQuickAccess = invGridQuickAccess.GetItemStack();
        
        // Bag then belt are joined into one array, so indexes below the bag length are bag slots:
        // with 24 bag slots and 8 belt slots, index 27 is belt slot 3.
        InventoryField[] bagAndQuickAccessItemStack = new InventoryField[itemStackBag.Length + itemStackQuickAccess.Length];
        for (int i = 0; i < bagAndQuickAccessItemStack.Length; i++)
        {
            bagAndQuickAccessItemStack[i] = (i < itemStackBag.Length) ? itemStackBag[i] : itemStackQuickAccess[i - itemStackBag.Length];
        }

        Recipe sel = dataOfClickedItem.Recipe;
        
        // switch the crafting grid to the selected recipe
        if (!sel.Equals(invGridCrafting.GetCraftableRecipe()))
        {
            // Ingredients placed for the previous recipe go back to the bag and belt before the
            // grid switches recipes.
            ReturnItemsFromCraftingGrid();
            invGridCrafting.ClearItemStack();
            invGridCrafting.SetSelectedRecipe(sel);

            //update inventory
            for (int i = 0; i < bagAndQuickAccessItemStack.Length; i++)
            {
                // Refills the combined array from the same bag and belt arrays that were read
                // earlier.
                bagAndQuickAccessItemStack[i] = (i < itemStackBag.Length) ? itemStackBag[i] : itemStackQuickAccess[i - itemStackBag.Length];
            }
        }
        
        if (sel.tooltip != null)
        {
            gameManager.ShowTooltip(sel.tooltip);
        }

        // Set outside the branch as well, so a click on the current recipe also selects it.
        invGridCrafting.SetSelectedRecipe(sel);
        
        // For a recipe never crafted, the grid is only emptied and its result refreshed; no
        // ingredients are taken.
        if (dataOfClickedItem.State == CraftState.NotCrafted)
        {
            ReturnItemsFromCraftingGrid();
            invGridCrafting.UpdateCraftedItem();
            return;
        }
        
        int repeatCount;
        // Holding left Shift passes -1 as the repeat argument, otherwise 1; the count returned
        // scales the ingredients placed in the grid.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            repeatCount = sel.RemoveRecipeFromItemStack(bagAndQuickAccessItemStack, -1);
        }
        else
        {
            repeatCount = sel.RemoveRecipeFromItemStack(bagAndQuickAccessItemStack, 1);
        }

        // The combined array, with the ingredients now removed, is split back: the first
        // bag-length entries go to the bag, the rest to the belt.
        invGridBag.SetContent(InventoryField.cloneItemStackAsArray(bagAndQuickAccessItemStack, 0, itemStackBag.Length));
        invGridQuickAccess.SetContent(InventoryField.cloneItemStackAsArray(bagAndQuickAccessItemStack, itemStackBag.Length, itemStackQuickAccess.Length));

        // add recipe items to the crafting grid
        foreach (Vector2i c in sel.ingredients.Keys)
        {
            // Each ingredient goes at its recipe grid position with its count multiplied by
            // repeatCount: with a repeatCount of 3, an ingredient count of 2 becomes 6.
            invGridCrafting.AddItemStackNoUpdate(c, new InventoryField(sel.ingredients[c].itemValue, sel.ingredients[c].count * repeatCount));
        }

        // The no-update adds are redrawn once here, then the crafted result is recomputed.
        invGridCrafting.UpdateContent();
        invGridCrafting.UpdateCraftedItem();
    }

    public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
    {
        // Bag and belt notifications both rebuild the list, so ranking and colors follow the
        // current inventory.
        updateOnBagOrBeltItemsChanged();
    }

    public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
    {
        updateOnBagOrBeltItemsChanged();
    }

    /// <summary>
    /// Updates ListUI content only if player inventory components are not <see langword="null" />.
    /// </summary>
    private void updateOnBagOrBeltItemsChanged()
    {
        if (invGridBag == null || invGridQuickAccess == null)
        {
            return;
        }
        updateContent();
    }

    /// <summary>
    /// Holds info about list element.
    /// </summary>
    private struct ListItemData
    {
        /// <summary>
        /// Item availability state, is recipe crafted or not.
        /// </summary>
        public CraftState State;

        //  name of the item
        public string Name;
        
        //  recipe
        public Recipe Recipe;

        public ListItemData(CraftState _state, string _name, Recipe _recipe)
        {
            // Only this constructor stores a recipe; OnSelected needs one to fill the crafting
            // grid.
            State = _state;
            Name = _name;
            Recipe = _recipe;
        }

        public ListItemData(CraftState _state, string _name)
        {
            State = _state;
            Name = _name;
            Recipe = null;
        }

        public ListItemData(CraftState _state)
        {
            // Used for the breakdown and repair rows, which have no name or recipe.
            State = _state;
            Name = string.Empty;
            Recipe = null;
        }
    }

    /// <summary>
    /// Different states of item.
    /// </summary>
    private enum CraftState
    {
        /// <summary>
        /// NotCrafted rows only empty the crafting grid when selected, while Crafted rows also take
        /// ingredients from the bag and belt.
        /// </summary>
        NotCrafted,
        Craftable,
        Crafted,
        Breakdown,
        Repair,
        Header
    }
}
