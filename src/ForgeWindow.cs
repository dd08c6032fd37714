/*
 * Opens and closes the NGUI forge screen for one forge tile entity, and SetTileEntity must be
 * called first. OnOpen plays the open sound, points the four inventory grids at the forge, and
 * opens the screen together with the bag. OnClose detaches the grids, closes both, and unlocks the
 * forge on the server using its world position and entity id.
 */
using UnityEngine;

public class ForgeWindow : GuiWindow
{

    public static string ForgeWindowName = typeof(ForgeWindow).Name;

    private TileEntityForge tileEntityForge;

    private string metalCategory;

    private GameManager gm;

    public ForgeWindow(GameManager _gm) : base(ForgeWindowName, 0, 0, false)
    {
        this.gm = _gm;
    }

    public void SetTileEntity(TileEntityForge _te)
    {
        this.tileEntityForge = _te;
    }

    public override void OnOpen()
    {
        gm.World.audioManager.PlayOneShot(gm.World.GetLocalPlayerId(), "Forge/forge_open");
        this.setGridsTileEntity(this.tileEntityForge);
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Forge);
        windowManager.OpenBag(false);
    }

    private void setGridsTileEntity(TileEntityForge _te)
    {
        // If the forge screen is absent, this returns early. Each of the four grid children is
        // optional, and a missing child or grid component is skipped.
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Forge);
        if (window == null) return;
            Transform invFuel = window.Find("InvFuel");
            if (invFuel != null && invFuel.GetComponent<NGuiInvGridForge>() != null)
            {
                invFuel.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
            }
            Transform invInput = window.Find("InvInput");
            if (invInput != null && invInput.GetComponent<NGuiInvGridForge>() != null)
            {
                invInput.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
            }
            Transform invMold = window.Find("InvMold");
            if (invMold != null && invMold.GetComponent<NGuiInvGridForge>() != null)
            {
                invMold.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
            }
            Transform invOutput = window.Find("InvOutput");
            if (invOutput != null && invOutput.GetComponent<NGuiInvGridForge>() != null)
            {
                invOutput.GetComponent<NGuiInvGridForge>().SetTileEntityForge(_te);
            }
    }

    public override void OnClose() {
        gm.World.audioManager.PlayOneShot(gm.World.GetLocalPlayerId(), "Forge/forge_close");
        // Passing null removes each grid from the forge's listeners, so closed grids stop
        // receiving change events.
        this.setGridsTileEntity(null);
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Forge);
        // The field still holds the forge at this point, since only the grids were cleared.
        Vector3i blockPos = this.tileEntityForge.ToWorldPos();
        gm.TEUnlockServer(blockPos.x, blockPos.y, blockPos.z, this.tileEntityForge.entityId);
        windowManager.CloseBag();
    }
}
