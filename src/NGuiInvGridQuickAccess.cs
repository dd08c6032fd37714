/*
 * Belt grid that attaches itself to the local player's inventory once the world and player exist.
 * Each frame afterwards it moves a highlight marker over the slot the player holds.
 */
using UnityEngine;

public class NGuiInvGridQuickAccess : NGuiInvGridInventory
{
    private const float celloffset = 140f;

    private float rootCellPos;

    public Transform TransformHighlightSlot;

    private GameManager gameManager;

    protected void Start()
    {
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        if (TransformHighlightSlot != null)
        {
            rootCellPos = TransformHighlightSlot.localPosition.x;
        }
    }

    protected void Update()
    {
        if (TransformHighlightSlot == null)
        {
            return;
        }

        // Polled every frame because the world or player may not exist yet when Start runs.
        if (attachedInventory == null && gameManager.World != null && gameManager.World.GetLocalPlayer() != null)
        {
            SetInventory(gameManager.World.GetLocalPlayer().inventory);
        }

        // highlight slot with currently selected item from Quick Access inventory
        if (attachedInventory != null && attachedInventory.holdingItemIdx >= 0)
        {
            TransformHighlightSlot.gameObject.SetActive(true);
            // Slots are 140 units apart, measured from the marker's starting x: with a start of
            // -280, focused index 2 puts the marker at 0.
            TransformHighlightSlot.localPosition = new Vector3(rootCellPos + attachedInventory.GetFocusedItemIdx() * celloffset, TransformHighlightSlot.localPosition.y, TransformHighlightSlot.localPosition.z);
        }
        else
        {
            TransformHighlightSlot.gameObject.SetActive(false);
        }
    }
}
