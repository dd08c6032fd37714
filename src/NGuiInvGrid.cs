/*
 * Shows an array of inventory fields as a paged grid of row * col slot objects and edits that
 * array for the drag-and-drop UI. Awake builds the slots, then SetContent computes the page count
 * and draws the current page through SetItemInSlot. The static SetItemInSlot keeps, recounts or
 * replaces the item object in one slot. Adds go through the NoUpdate methods, which change only
 * the array and report the touched indices. After that, OnItemAdded notifies listeners and
 * SetItemInSlot redraws. A static walk over the drag root's parent switches slot and item
 * colliders between drop mode and pick-up mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiInvGrid : MonoBehaviour {
	public Transform prefabItem;

	public Transform prefabSlot;

	public Transform LabelPageCount;

	public Transform LabelItemFromTo;

	public Transform ButtonPageUp;

	public Transform ButtonPageDown;

	/// <summary>
	/// A page holds row * col slots, which is 130 with these defaults; paging and slot indexing use
	/// this product.
	/// </summary>
	public int row = 10;

	public int col = 13;

	/// <summary>
	/// IsDropEnabled returns this value; a grid that is not dropable keeps its slot colliders off
	/// during drags, and so does every grid nested below it.
	/// </summary>
	public bool IsDropable = true;

	/// <summary>
	/// When true, OnItemRemoved and OnItemAdded write the change into items; when false they only
	/// recolour the slot and notify listeners.
	/// </summary>
	public bool IsMuteable = true;

	/// <summary>
	/// If this transform carries an NGuiInvGrid, Awake copies it into UiGridQuickTake, and
	/// InvGridQuickDrop2 is handled the same way for UiGridQuickTake2.
	/// </summary>
	public Transform InvGridQuickDrop;

	public Transform InvGridQuickDrop2;

	public bool EnableSlotBackground = false;

	public bool EnableHighlightWhenDropable;

	public bool IsShowItemId;

	public AudioClip PlaceSound;

	public AudioClip TakeSound;

	public NGuiInvGrid UiGridQuickTake;

	public NGuiInvGrid UiGridQuickTake2;

	/// <summary>
	/// OnItemRemoved and OnItemAdded notify these listeners; the set ignores a listener that is
	/// registered twice.
	/// </summary>
	protected HashSet<IInvGridChangedListener> listeners = new HashSet<IInvGridChangedListener>();

	protected Transform grid;

	protected UIGrid uiGrid;

	private UILabel mLabelPageCount;

	private UILabel mLabelItemFromTo;

	/// <summary>
	/// This is the zero-based page on show; SetPage clamps it to 0..numPages-1.
	/// </summary>
	protected int curPageIdx;

	protected int numPages;

	/// <summary>
	/// The backing array may span several pages, and its length sets numPages; OnItemAdded grows it
	/// when an index lies past its end.
	/// </summary>
	protected InventoryField[] items;

	/// <summary>
	/// This stays false until Awake has built the slots. Before then, SetContent and SetItemInSlot
	/// change data only and touch no slot objects.
	/// </summary>
	private bool isInitialized;

    protected virtual void Awake()
    {
        this.grid = base.transform.Find("GridPanel/UIGrid").transform;
        this.uiGrid = this.grid.gameObject.GetComponent<UIGrid>();
        // With maxPerLine set to col, the slots are laid out in rows of col.
        this.uiGrid.maxPerLine = this.col;
        if (this.InvGridQuickDrop != null && this.InvGridQuickDrop.GetComponent<NGuiInvGrid>() != null)
        {
            this.UiGridQuickTake = this.InvGridQuickDrop.GetComponent<NGuiInvGrid>();
        }
        if (this.InvGridQuickDrop2 != null && this.InvGridQuickDrop2.GetComponent<NGuiInvGrid>() != null)
        {
            this.UiGridQuickTake2 = this.InvGridQuickDrop2.GetComponent<NGuiInvGrid>();
        }
        if (this.LabelPageCount)
        {
            this.mLabelPageCount = this.LabelPageCount.GetComponent<UILabel>();
        }
        if (this.LabelItemFromTo)
        {
            this.mLabelItemFromTo = this.LabelItemFromTo.GetComponent<UILabel>();
        }
        // The slots must exist and isInitialized must be true before SetContent, otherwise SetPage
        // is skipped and nothing is drawn.
        this.createSlots();
        this.isInitialized = true;
        // GetItemStack returns content set before Awake, or else a fresh empty page of row * col
        // fields.
        this.SetContent(this.GetItemStack());
    }

    protected virtual void OnDisable()
    {
        // An item still being dragged when the grid is disabled is dropped into the world.
        bool flag = NGuiDragAndDropItemRoot.item != null && NGuiDragAndDropItemRoot.item.IsDragging();
        if (flag)
        {
            NGuiDragAndDropItemRoot.item.DropInWorld();
        }
    }

    protected virtual void createSlots()
    {
        // Existing children are removed back to front. Each one is detached first so it leaves the
        // grid at once, because Destroy takes effect later.
        for (int i = this.grid.childCount - 1; i >= 0; i--)
        {
            Transform child = this.grid.GetChild(i);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
        for (int j = 0; j < this.row * this.col; j++)
        {
            GameObject gameObject = NGUITools.AddChild(this.grid.gameObject, this.prefabSlot.gameObject);
            gameObject.transform.Find("Background").gameObject.SetActive(this.EnableSlotBackground);
            gameObject.transform.name = "Slot";
            // Slot colliders start off; enableSlotColliders and the static SetItemInSlot turn them
            // on only while a drag is running.
            gameObject.collider.enabled = false;
            NGuiDragAndDropContainer component = gameObject.GetComponent<NGuiDragAndDropContainer>();
            component.grid = this;
            // In the editor slots are numbered in reverse, so with 130 slots the first child gets
            // 129. SetItemInSlot later overwrites Index for every slot it draws.
            if (Application.isEditor)
            {
                component.Index = this.row * this.col - j - 1;
            }
            else
            {
                component.Index = j;
            }
        }
        this.uiGrid.maxPerLine = this.col;
        // This asks UIGrid to lay out the newly added children.
        this.uiGrid.repositionNow = true;
    }

    public bool IsItemStackEmpty()
    {
        bool result;
        // A null array counts as empty; otherwise the result is true only when every field reports
        // IsEmpty.
        if (this.items == null)
        {
            result = true;
        }
        else
        {
            for (int i = 0; i < this.items.Length; i++)
            {
                if (!this.items[i].IsEmpty())
                {
                    result = false;
                    return result;
                }
            }
            result = true;
        }
        return result;
    }

    public InventoryField[] GetItemStack()
    {
        if (this.items == null)
        {
            // The array is created lazily as one page of default fields.
            this.items = new InventoryField[this.row * this.col];
        }
        return this.items;
    }

    public void ClearItemStack()
    {
        // The array is replaced by one page of default fields and redrawn; the kept page index is
        // then clamped by SetPage.
        this.SetContent(new InventoryField[this.row * this.col]);
    }

    public virtual void SetContent(InventoryField[] _items)
    {
        this.SetContent(_items, false);
    }

    public virtual void SetContent(InventoryField[] _items, bool _bResetPage)
    {
        this.items = _items;
        // This is ceiling division: with 130 per page, 260 fields give 2 pages, 131 give 2, and an
        // empty array gives 0.
        this.numPages = this.items.Length / (this.row * this.col) + ((this.items.Length % (this.row * this.col) != 0) ? 1 : 0);
        if (this.isInitialized)
        {
            if (_bResetPage)
            {
                this.curPageIdx = 0;
            }
            this.SetPage(this.curPageIdx);
        }
    }

    public int GetPage()
    {
        return this.curPageIdx;
    }

    public void SetPage(int _pageIdx)
    {
        this.curPageIdx = _pageIdx;
        // The upper clamp runs first, so with 0 pages the index becomes -1 and the lower clamp
        // then sets it to 0.
        if (this.curPageIdx >= this.numPages)
        {
            this.curPageIdx = this.numPages - 1;
        }
        if (this.curPageIdx < 0)
        {
            this.curPageIdx = 0;
        }
        if (this.mLabelPageCount)
        {
            this.mLabelPageCount.text = string.Format("{0}/{1}", this.curPageIdx + 1, this.numPages);
        }
        // Each page button is enabled only when a page exists in its direction.
        if (this.ButtonPageUp && this.ButtonPageUp.GetComponent<UIButton>())
        {
            this.ButtonPageUp.GetComponent<UIButton>().isEnabled = (this.curPageIdx > 0);
        }
        if (this.ButtonPageDown && this.ButtonPageDown.GetComponent<UIButton>())
        {
            this.ButtonPageDown.GetComponent<UIButton>().isEnabled = (this.curPageIdx < this.numPages - 1);
        }
        // num walks the absolute indices of this page; with 130-slot pages, page 1 covers
        // 130..259.
        int num = this.curPageIdx * (this.row * this.col);
        int b2 = int.MaxValue;
        int a = int.MinValue;
        // Fields that exist are drawn, and their item types are tracked as a minimum and maximum
        // for the range label.
        while (num < this.items.Length && num < (this.curPageIdx + 1) * (this.row * this.col))
        {
            this.SetItemInSlot(num, this.items[num]);
            b2 = GameUtils.MinInt(b2, this.items[num].itemValue.type);
            a = GameUtils.MaxInt(a, this.items[num].itemValue.type);
            num++;
        }
        // On a partly filled last page, the slots past the end of items are drawn empty;
        // SetItemInSlot stores nothing for those indices.
        while (num < (this.curPageIdx + 1) * (this.row * this.col))
        {
            this.SetItemInSlot(num, InventoryField.Empty);
            num++;
        }
        if (this.mLabelItemFromTo)
        {
            // A type at or above Block.BlockBufferSize is shifted down by that amount before it is
            // shown.
            if (b2 >= Block.BlockBufferSize)
            {
                b2 -= Block.BlockBufferSize;
            }
            if (a >= Block.BlockBufferSize)
            {
                a -= Block.BlockBufferSize;
            }
            this.mLabelItemFromTo.text = string.Format("{0} - {1}", b2, a);
        }
    }

    public static void EnableSlotColliders(bool _v)
    {
        // This walks the whole UI under the drag root's parent. Passing true puts slots in drop
        // mode, and passing false puts items in pick-up mode.
        NGuiInvGrid.enableSlotColliders(NGuiDragAndDropItemRoot.root.parent, _v, true);
    }

    private static void enableSlotColliders(Transform _trans, bool _bEnable, bool _bParentDropable)
    {
        NGuiInvGrid component = _trans.GetComponent<NGuiInvGrid>();
        // A transform without a grid inherits dropability, and a grid counts as dropable only if
        // it and every grid above it on this walk are.
        bool flag = (component != null) ? component.IsDropEnabled() : true;
        flag = (flag && _bParentDropable);
        if (component != null && component.EnableHighlightWhenDropable)
        {
            component.EnableBackground(flag);
        }
        int childCount = _trans.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = _trans.GetChild(i);
            NGuiDragAndDropContainer component2 = child.GetComponent<NGuiDragAndDropContainer>();
            if (component2 != null)
            {
                // Slot colliders open only when enabling and the grid chain is dropable, while
                // item colliders take the opposite of _bEnable. As a result, either slots catch
                // drops or items catch clicks.
                child.collider.enabled = (_bEnable && flag);
            }
            if (child.GetComponent<NGuiDragAndDropItem>() != null)
            {
                child.collider.enabled = !_bEnable;
            }
            if (child.childCount > 0)
            {
                NGuiInvGrid.enableSlotColliders(child, _bEnable, flag);
            }
        }
    }

    private static void removeCurrentItem(Transform _trans)
    {
        int i = 0;
        while (i < _trans.childCount)
        {
            // This destroys the first child that is not one of the slot's fixed parts
            // (ItemPreview, Background2, Background, Highlight), then stops.
            if (!_trans.GetChild(i).name.Equals("ItemPreview") && !_trans.GetChild(i).name.Equals("Background2") && !_trans.GetChild(i).name.Equals("Background") && !_trans.GetChild(i).name.Equals("Highlight"))
            {
                Transform child = _trans.GetChild(i);
                child.parent = null;
                UnityEngine.Object.Destroy(child.gameObject);
                break;
            }
            i++;
        }
    }

    public void SetItemInSlot(int _idx, InventoryField _itemStack)
    {
        // Items changes only for an index inside the array, yet the slot is still redrawn whenever
        // the index is on the current page.
        if (_idx >= 0 && _idx < this.items.Length)
        {
            this.items[_idx] = _itemStack;
        }
        if (_idx >= this.curPageIdx * (this.row * this.col) && _idx < (this.curPageIdx + 1) * (this.row * this.col) && this.isInitialized)
        {
            // The absolute index is converted to a slot position; with 130-slot pages, 135 becomes
            // slot 5.
            _idx %= this.row * this.col;
            Transform child = this.grid.GetChild(_idx);
            Transform transform = child.transform.FindChild("Background2");
            if (transform != null)
            {
                UIBasicSprite component = transform.GetComponent<UIBasicSprite>();
                // Background2 is tinted with the colour of the item's group, read from the block
                // definition when the item is a block; an empty item leaves the tint unchanged.
                if (component != null && !_itemStack.itemValue.Equals(ItemValue.None))
                {
                    string colorForGroup = ItemBase.list[_itemStack.itemValue.type].IsBlock() ? Block.BlocksById[_itemStack.itemValue.ToBlockValue().type].GroupName : ItemBase.list[_itemStack.itemValue.type].GroupName;
                    component.color = Groups.GetColorForGroup(colorForGroup);
                    component.gameObject.SetActive(true);
                }
            }
            NGuiDragAndDropContainer component2 = child.GetComponent<NGuiDragAndDropContainer>();
            // Index is reset to the absolute position so that a drop on this slot maps back into
            // items.
            component2.Index = _idx + this.GetPage() * (this.col * this.row);
            NGuiInvGrid.SetItemInSlot(this, child.gameObject, _itemStack);
        }
    }

    public static NGuiDragAndDropItem SetItemInSlot(NGuiInvGrid _invGrid, GameObject _goSlot, InventoryField _itemStack)
    {
        // If the slot already holds an item object with the same raw item data, it is kept and
        // only its count is updated, so the slot is not rebuilt.
        NGuiDragAndDropItem nGuiDragAndDropItem = _goSlot.GetComponentInChildren<NGuiDragAndDropItem>();
        if (nGuiDragAndDropItem != null)
        {
            InventoryField itemStack = nGuiDragAndDropItem.GetItemStack();
            if (itemStack.itemValue.rawData == _itemStack.itemValue.rawData && itemStack.count == _itemStack.count)
            {
                NGuiDragAndDropItem result = nGuiDragAndDropItem;
                return result;
            }
            if (itemStack.itemValue.rawData == _itemStack.itemValue.rawData && itemStack.count != _itemStack.count)
            {
                nGuiDragAndDropItem.SetItemStackCount(_itemStack.count);
                NGuiDragAndDropItem result = nGuiDragAndDropItem;
                return result;
            }
        }
        // Whether a drag is running decides the collider state of both the new item object and the
        // slot beneath it.
        bool flag = NGuiDragAndDropItemRoot.item != null && NGuiDragAndDropItemRoot.item.IsDragging();
        NGuiInvGrid.removeCurrentItem(_goSlot.transform);
        Transform transform = _goSlot.transform.FindChild("Background2");
        if (transform != null)
        {
            UIBasicSprite component = transform.GetComponent<UIBasicSprite>();
            if (component != null && !_itemStack.itemValue.Equals(ItemValue.None))
            {
                string colorForGroup = ItemBase.list[_itemStack.itemValue.type].IsBlock() ? Block.BlocksById[_itemStack.itemValue.ToBlockValue().type].GroupName : ItemBase.list[_itemStack.itemValue.type].GroupName;
                component.color = Groups.GetColorForGroup(colorForGroup);
                component.gameObject.SetActive(true);
            }
        }
        // A new item object is created only for a non-empty field with a non-zero count; otherwise
        // the slot is left without one.
        if (!_itemStack.IsEmpty() && !_itemStack.count.Equals(0))
        {
            GameObject gameObject = NGUITools.AddChild(_goSlot, _invGrid.prefabItem.gameObject);
            gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            nGuiDragAndDropItem = gameObject.GetComponent<NGuiDragAndDropItem>();
            nGuiDragAndDropItem.SetItemStack(_itemStack);
            // During a drag the item ignores clicks, and the slot receives drops if the grid
            // allows them.
            gameObject.collider.enabled = !flag;
        }
        _goSlot.collider.enabled = (flag && _invGrid.IsDropEnabled());
        return nGuiDragAndDropItem;
    }

    public virtual void OnItemRemoved(int _idx)
    {
        // The old field is captured before clearing so that listeners receive what was removed.
        InventoryField itemStack = this.items[_idx];
        if (this.IsMuteable)
        {
            this.items[_idx] = InventoryField.Empty;
        }
        // _idx is used directly as a child position; an index beyond the slot count skips the
        // recolouring.
        if (this.grid != null && this.grid.childCount > _idx)
        {
            Transform child = this.grid.GetChild(_idx);
            if (child != null)
            {
                Transform transform = child.FindChild("Background2");
                if (transform != null)
                {
                    UIBasicSprite component = transform.GetComponent<UIBasicSprite>();
                    if (component != null)
                    {
                        // Background2 is set to a transparent colour but kept active.
                        component.color = Color.clear;
                        component.gameObject.SetActive(true);
                    }
                }
            }
        }
        // Listeners hear about every removal, whether or not IsMuteable let items change.
        foreach (IInvGridChangedListener current in this.listeners)
        {
            current.OnInvGridItemRemoved(this, _idx, itemStack);
        }
    }

    public virtual void OnItemAdded(int _idx, InventoryField _itemStack)
    {
        if (this.IsMuteable)
        {
            // Items grows to fit an index past its end; length 130 with index 135 gives a
            // 136-field array with the old fields copied in.
            if (this.items.Length <= _idx)
            {
                InventoryField[] array = new InventoryField[_idx + 1];
                Array.Copy(this.items, array, this.items.Length);
                this.items = array;
            }
            this.items[_idx] = _itemStack;
        }
        if (this.grid != null && this.grid.childCount > _idx)
        {
            Transform child = this.grid.GetChild(_idx);
            if (child != null)
            {
                Transform transform = child.FindChild("Background2");
                if (transform != null)
                {
                    UIBasicSprite component = transform.GetComponent<UIBasicSprite>();
                    if (component != null)
                    {
                        string colorForGroup = ItemBase.list[_itemStack.itemValue.type].IsBlock() ? Block.BlocksById[_itemStack.itemValue.ToBlockValue().type].GroupName : ItemBase.list[_itemStack.itemValue.type].GroupName;
                        component.color = Groups.GetColorForGroup(colorForGroup);
                        component.gameObject.SetActive(true);
                    }
                }
            }
        }
        foreach (IInvGridChangedListener current in this.listeners)
        {
            current.OnInvGridItemAdded(this, _idx, _itemStack);
        }
    }

    public virtual bool AddItemStack(ref InventoryField _itemStack, bool canMakeNewStack)
    {
        // Every slot touched by the repeated transfers is collected, so each one is notified and
        // redrawn only once.
        HashSet<int> hashset = new HashSet<int>();
        // The loop repeats while some count remains and the last pass moved something. Each pass
        // first tops up matching stacks and then, if allowed, fills one empty slot.
        while (_itemStack.count > 0 && this.TransferItemStackNoUpdate(ref _itemStack, hashset, canMakeNewStack))
        {
        }
        foreach (int current in hashset)
        {
            this.OnItemAdded(current, this.items[current]);
            this.SetItemInSlot(current, this.items[current]);
        }
        // The result is true when at least one slot changed, even if part of the stack did not
        // fit; the caller's stack keeps the leftover count.
        return !hashset.IsEmpty<int>();
    }

    public virtual bool AddItemStackAllOrNone(InventoryField _itemStack)
    {
        // A negative index means the stack was not placed, in which case nothing is notified or
        // redrawn.
        int num = this.AddItemStackNoUpdate(_itemStack);
        bool result;
        if (num >= 0)
        {
            this.OnItemAdded(num, this.items[num]);
            this.SetItemInSlot(num, this.items[num]);
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public virtual void UpdateContent()
    {
        this.SetContent(this.items);
    }

    public int AddItemStackNoUpdate(Vector2i _gridPos, InventoryField _itemStack)
    {
        // CraftingGrid maps the column/row position onto items; a position off the grid returns
        // -1.
        CraftingGrid craftingGrid = new CraftingGrid(this.items, this.col, this.row);
        int result;
        if (!craftingGrid.IsOnGrid(_gridPos.x, _gridPos.y))
        {
            result = -1;
        }
        else
        {
            int num = craftingGrid.GridPosToIdx(_gridPos.x, _gridPos.y);
            // An empty field takes the whole stack; otherwise only the count is added to the field
            // already there. Neither case notifies or redraws.
            if (this.items[num].IsEmpty())
            {
                this.items[num] = _itemStack;
            }
            else
            {
                this.items[num].count += _itemStack.count;
            }
            result = num;
        }
        return result;
    }

    public static bool TransferItemStackToBagAndBeltNoUpdate(NGuiInvGrid _bag, NGuiInvGrid _belt, ref InventoryField _itemStack, HashSet<int> _modifiedBagSlots, HashSet<int> _modifiedBeltSlots)
    {
        bool result;
        if (_itemStack.IsEmpty())
        {
            result = false;
        }
        else
        {
            // The order is: top up bag stacks, top up belt stacks, open a new bag stack, then open
            // a new belt stack. It stops as soon as the stack is used up, and the result tells
            // whether anything moved.
            bool flag = false;
            flag |= _bag.TransferItemStackNoUpdate(ref _itemStack, _modifiedBagSlots, false);
            if (_itemStack.IsEmpty())
            {
                result = flag;
            }
            else
            {
                flag |= _belt.TransferItemStackNoUpdate(ref _itemStack, _modifiedBeltSlots, false);
                if (_itemStack.IsEmpty())
                {
                    result = flag;
                }
                else
                {
                    flag |= _bag.TransferItemStackNoUpdate(ref _itemStack, _modifiedBagSlots, true);
                    if (_itemStack.IsEmpty())
                    {
                        result = flag;
                    }
                    else
                    {
                        flag |= _belt.TransferItemStackNoUpdate(ref _itemStack, _modifiedBeltSlots, true);
                        result = flag;
                    }
                }
            }
        }
        return result;
    }

    public virtual bool TransferItemStackNoUpdate(ref InventoryField _itemStack, HashSet<int> modifiedSlots, bool canMakeNewStack)
    {
        // One empty page is created lazily so the loops always have an array to scan.
        if (this.items == null)
        {
            this.GetItemStack();
        }
        bool result = false;
        for (int i = 0; i < this.items.Length; i++)
        {
            // StackTransferCount gives how many of the offered items this field takes; a return of
            // 5 with 7 offered leaves 2 for later slots.
            int num = this.items[i].StackTransferCount(_itemStack);
            if (num > 0)
            {
                this.items[i].count += num;
                _itemStack.count -= num;
                if (modifiedSlots != null)
                {
                    modifiedSlots.Add(i);
                }
                result = true;
            }
            // The method returns as soon as the stack is used up, so later slots are left
            // untouched.
            if (_itemStack.count < 1)
            {
                return result;
            }
        }
        if (canMakeNewStack)
        {
            for (int j = 0; j < this.items.Length; j++)
            {
                if (this.items[j].IsEmpty())
                {
                    // The first empty slot takes the whole remainder in one step, and the caller's
                    // count is then set to 0.
                    this.items[j] = _itemStack;
                    if (modifiedSlots != null)
                    {
                        modifiedSlots.Add(j);
                    }
                    _itemStack.count = 0;
                    result = true;
                    return result;
                }
            }
        }
        return result;
    }

    public virtual int AddItemStackNoUpdate(InventoryField _itemStack)
    {
        if (this.items == null)
        {
            this.GetItemStack();
        }
        // The array is made to exist before it is handed to AddToItemStackArray.
        return InventoryField.AddToItemStackArray(this.items, _itemStack);
    }

    public void AddChangeListener(IInvGridChangedListener _listener)
    {
        this.listeners.Add(_listener);
    }

    public virtual bool IsDropEnabled()
    {
        return this.IsDropable;
    }

    /// <summary>
    /// This defaults to false; subclasses can override it.
    /// </summary>
    public virtual bool IsRMBPickupSingleItem()
    {
        return false;
    }

    /// <summary>
    /// This defaults to false; subclasses can override it.
    /// </summary>
    public virtual bool IgnoreStackLimits()
    {
        return false;
    }

    public void EnableBackground(bool _bEnable)
    {
        // This covers only the row * col slot objects of one page, not the whole items array.
        for (int i = 0; i < this.col * this.row; i++)
        {
            this.EnableBackground(i, _bEnable);
        }
    }

    public void EnableBackground(int _idx, bool _bEnable)
    {
        if (!(this.grid == null))
        {
            Transform child = this.grid.GetChild(_idx);
            if (child)
            {
                child.GetComponent<NGuiDragAndDropContainer>().EnableBackground(_bEnable);
            }
        }
    }

    public void EnableBackgroundPreview(int _idx, bool _bEnable, ItemValue _item)
    {
        if (!(this.grid == null))
        {
            Transform child = this.grid.GetChild(_idx);
            if (child)
            {
                // The preview sprite is hidden when there is no item or the preview is disabled;
                // otherwise it is shown half transparent with the item's icon.
                if (_item.Equals(ItemValue.None) || !_bEnable)
                {
                    child.FindChild("ItemPreview").GetComponent<UISprite>().alpha = 0f;
                }
                else
                {
                    child.FindChild("ItemPreview").GetComponent<UISprite>().alpha = 0.5f;
                    child.FindChild("ItemPreview").GetComponent<UISprite>().spriteName = ItemBase.list[_item.type].GetIconName(_item);
                }
            }
        }
    }
}
