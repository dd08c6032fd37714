/*
 * Binds one equipment slot of the local player to a single-cell inventory grid. The cell is
 * reloaded from the player's equipment for Slot on Awake and again on every enable. A drop is
 * accepted only when the dragged item's definition names this same slot. When one lands, the
 * previously equipped item goes into the bag and belt grids, anything left over is dropped in the
 * world, and the player's equipment is updated. After each change the per-armor-type absorption
 * values are recomputed, and the grandparent object is asked to refresh its protection display,
 * which reads them back through GetPercentProtectionValue.
 */
using System;
using UnityEngine;


public class NGuiInvGridEquipment : NGuiInvGrid
{
    /// <summary>
    /// Equipment slot this grid mirrors; the reloads, the drop check and every write to the
    /// player's equipment all use it.
    /// </summary>
    public EnumEquipmentSlot Slot;

    public Transform InvGridBag;

    public Transform InvGridQuickAccess;

    private GameManager gameManager;

    private World world;

    /// <summary>
    /// Receives the displaced item when something new is equipped; cycleResources calls
    /// UpdateContent on this and on belt without a null check, so both must resolve from InvGridBag
    /// and InvGridQuickAccess before an item is dropped here.
    /// </summary>
    private NGuiInvGrid bagInvGrid;

    private NGuiInvGrid belt;

    /// <summary>
    /// One absorption fraction per armor type, indexed by the EnumArmorTypes value cast to int.
    /// </summary>
    private float[] armorDefenseValues;

    protected override void Awake()
    {
        base.Awake();
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        world = gameManager.World;
        // Cell 0 is the only cell used, and the slot's item is shown with a count of 1.
        SetItemInSlot(0, new InventoryField(gameManager.World.GetLocalPlayer().equipment.GetSlotItem(Slot), 1));
        UpdateContent();

        if (InvGridBag != null)
        {
            bagInvGrid = InvGridBag.GetComponent<NGuiInvGrid>();
        }

        if (InvGridQuickAccess != null)
        {
            belt = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
        }

        // While this array is still null, GetPercentProtectionValue returns 0.
        armorDefenseValues = new float[5];
        updateDefenseValues();
    }


    /// <summary>
    /// Reloads the cell each time the grid is shown, so the equipment shown is taken from the
    /// player again rather than kept from before.
    /// </summary>
    protected void OnEnable()
    {
        SetItemInSlot(0, new InventoryField(gameManager.World.GetLocalPlayer().equipment.GetSlotItem(Slot), 1));
        UpdateContent();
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

        // Looks up the dragged item's definition by its type id; an item whose EquipSlot differs
        // from Slot is refused.
        return ItemBase.list[NGuiDragAndDropItemRoot.item.itemStack.itemValue.type].EquipSlot.Equals(Slot);
    }

    public override void OnItemAdded(int _idx, InventoryField _itemStack)
    {
        // Runs before the new stack is written, because cycleResources reads the outgoing item
        // from cell 0.
        cycleResources();
        SetItemInSlot(_idx, _itemStack);
        gameManager.World.GetLocalPlayer().equipment.SetSlotItem(Slot, _itemStack.itemValue);
        updateDefenseValues();
    }

    public override void OnItemRemoved(int _idx)
    {
        // Writes ItemValue.None into the slot first, so the cleared cell and the player's
        // equipment agree before the absorption is recomputed.
        gameManager.World.GetLocalPlayer().equipment.SetSlotItem(Slot, ItemValue.None);
        ClearItemStack();
        updateDefenseValues();
    }

    private void cycleResources()
    {
        // Works on a copy of cell 0: the transfer takes it by ref and leaves whatever did not fit,
        // which is written back and then dropped if anything remains.
        InventoryField item = items[0];
        if (item.IsEmpty())
        {
            items[0] = default(InventoryField);
        }
        else
        {
            NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(bagInvGrid, belt, ref item, null, null);
            items[0] = item;
            if (!item.IsEmpty())
            {
                dropItemStack();
            }
        }

        // All three grids are redrawn here because the transfer used the no-update variant.
        UpdateContent();
        bagInvGrid.UpdateContent();
        belt.UpdateContent();
    }

    private void dropItemStack()
    {
        // what did not fit into bag and belt is dropped, as the new item takes the equipment slot
        gameManager.DropEntityItemServer((int)items[0].itemValue.rawData, items[0].count, gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, gameManager.World.GetLocalPlayer().entityId);
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayer().entityId, "itemdropped");
    }

    protected void updateDefenseValues()
    {
        // Casts each index 0 to 4 to an armor type, maps it to its damage source, and stores the
        // equipped item's absorption for that source with item degradation applied.
        for (int i = 0; i < 5; i++)
        {
            EnumDamageSourceType damageSource = Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i);
            armorDefenseValues[i] = Equipment.CalcAbsorbtion(this.items[0].itemValue, damageSource, EnumArmorDamageModifier.ItemDegradation);
        }

        // Notifies the object two levels up; DontRequireReceiver means nothing fails if no
        // component there handles the message.
        transform.parent.parent.gameObject.SendMessage("CalcDisplayProtectionValues", SendMessageOptions.DontRequireReceiver);
    }

    public int GetPercentProtectionValue(EnumArmorTypes _armorType)
    {
        if (armorDefenseValues == null)
        {
            return 0;
        }

        // Turns the fraction into a whole percent by truncation: an absorption of 0.257 yields 25.
        return (int)((armorDefenseValues[(int)_armorType]) * 100);
    }
}
