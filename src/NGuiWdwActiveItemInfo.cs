/*
 * Shows ammo for the gun the local player holds: the held item's meta value as the current count
 * and, after a slash, the total of the gun's magazine item across the inventory and bag. Update
 * binds to the local player the first time one exists, then each frame hides the panel for
 * non-guns and refreshes the labels. The inventory and bag change callbacks call Recalc, so the
 * total is recounted only on changes or when the ammo type switches.
 */
using System;
using UnityEngine;

public class NGuiWdwActiveItemInfo : MonoBehaviour, IInventoryChangedListener, IInvGridChangedListener
{
    protected GameManager gameManager;
    protected EntityPlayer localPlayer;
    protected UIPanel parentPanel;
    protected UILabel lblAmmoCurrent;
    protected UILabel lblAmmoFull;
    protected UISprite sprAmmoIcon;
    protected int ammoAvailable;

    protected string currentAmmoType;
    protected ItemValue currentAmoItemValue;

    protected void Awake()
    {
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        parentPanel = transform.GetComponent<UIPanel>();
        Transform tmp = transform.FindChild("lblAmmoCurrent");
        if (tmp)
            lblAmmoCurrent = tmp.GetComponent<UILabel>();
        tmp = transform.FindChild("lblAmmoFull");
        if (tmp)
            lblAmmoFull = tmp.GetComponent<UILabel>();
        tmp = transform.FindChild("sprAmmoIcon");
        if (tmp)
            sprAmmoIcon = tmp.GetComponent<UISprite>();
    }

    protected void Update()
    {
        // The lookup repeats each frame until a local player exists, and a dedicated server never
        // looks one up, so the window stays idle there. Listeners are added only once, because
        // localPlayer is non-null afterwards.
        if (localPlayer == null && !GameManager.IsDedicatedServer && gameManager.World != null)
        {
            localPlayer = gameManager.World.GetLocalPlayer();
            if (localPlayer != null)
            {
                localPlayer.inventory.AddChangeListener(this);
                localPlayer.bag.AddChangeListener(this);
            }
        }
        if (localPlayer == null) return;

        // Non-gun items give a null action, so non-guns and guns with a zero magazine size both
        // hide the panel.
        ItemActionAttack currentAction = (ItemActionAttack)(localPlayer.inventory.holdingItem.IsGun() ? localPlayer.inventory.holdingItem.AttackAction : null); if (currentAction == null || currentAction.BulletsPerMagazine == 0)
        {
            if (parentPanel.enabled)
                parentPanel.enabled = false;
            return;
        }

        // Comparing names means the ammo is recounted only when switching to a gun with a
        // different magazine item, not every frame.
        if (currentAmmoType == null || !currentAmmoType.Equals(currentAction.MagazineItemName))
        {
            currentAmmoType = currentAction.MagazineItemName;
            currentAmoItemValue = ItemBase.GetItem(currentAmmoType);
            Recalc();
        }

        if (!parentPanel.enabled)
            parentPanel.enabled = true;
        if (sprAmmoIcon != null && !sprAmmoIcon.spriteName.Equals(currentAction.MagazineItemName))
            sprAmmoIcon.spriteName = currentAction.MagazineItemName;
        if (lblAmmoCurrent != null)
            lblAmmoCurrent.text = "" + localPlayer.inventory.holdingItemItemValue.meta;
        if (lblAmmoFull != null)
            lblAmmoFull.text = "/" + ammoAvailable;
    }

    private void Recalc()
    {
        // An item value of type 0 leaves ammoAvailable at its previous count.
        if (currentAmoItemValue.type == 0)
        {
            return;
        }

        // Example: 12 matching items in the inventory and 48 in the bag give 60, shown as "/60".
        ammoAvailable = localPlayer.inventory.GetItemCount(currentAmoItemValue);
        ammoAvailable += localPlayer.bag.GetItemCount(currentAmoItemValue);
    }

    public void OnInventoryChanged(Inventory _inventory)
    {
        Recalc();
    }

    public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
    {
        Recalc();
    }

    public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
    {
        Recalc();
    }
}
