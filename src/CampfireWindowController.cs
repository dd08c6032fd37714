/*
 * Opens and closes the campfire screen for one tile entity, so SetTileEntity must be called before
 * Open or Close, which both read it without a null check. Open flags the entity as opening and
 * hands it to the fuel, input, utensil and output grids. It then shows the normal or the editor
 * window, depending on edit mode. Close does the reverse and calls TEUnlockServer with the
 * entity's world position.
 */
using UnityEngine;

public class CampfireWindowController : GuiWindow
{
	public static string ControllerName = typeof(CampfireWindowController).Name;

	private TileEntityCampfire m_te;

	private string RenameText;

	private Transform trBurnTime;

	private GameManager m_gameManager;

	public CampfireWindowController(GameManager _gm) : base(CampfireWindowController.ControllerName, 0, 0, false)
	{
		this.m_gameManager = _gm;
	}

	public void SetTileEntity(TileEntityCampfire _te)
	{
		this.m_te = _te;
	}

	public override void Open()
	{
		this.m_gameManager.World.audioManager.PlayOneShot(this.m_gameManager.World.GetLocalPlayerId(), "Campfire/campfire_open");
		this.m_te.isOpeningUI = true;
		// The grids get the tile entity before the window is shown. Close passes null instead,
		// which makes SetTileEntityCampfire remove each grid from the entity's listeners.
		this.setTEToGrids(this.m_te);
		if (!this.m_gameManager.IsEditMode())
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Campfire);
		}
		else
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.CampfireEditor);
		}
		this.windowManager.OpenBag(false);
	}

	protected void setTEToGrids(TileEntityCampfire _te)
	{
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Campfire);
		// If the Campfire window is not found, no grid is touched.
		if (window == null)
		{
			return;
		}
		Transform transform = window.Find("InvFuel");
		if (transform != null && transform.GetComponent<NGuiInvGridCampfire>() != null)
		{
			transform.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
		}
		Transform transform2 = window.Find("InvInput");
		if (transform2 != null && transform2.GetComponent<NGuiInvGridCampfire>() != null)
		{
			transform2.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
		}
		Transform transform3 = window.Find("InvUtensil");
		if (transform3 != null && transform3.GetComponent<NGuiInvGridCampfire>() != null)
		{
			transform3.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
			// The utensil grid keeps the input grid's UIGrid so that it can show or hide
			// ingredient slots to match the chosen utensil.
			transform3.GetComponent<NGuiInvGridCampfire>().SetInputGrid(transform2.GetComponent<NGuiInvGridCampfire>());
		}
		Transform transform4 = window.Find("InvOutput");
		if (transform4 != null && transform4.GetComponent<NGuiInvGridCampfire>() != null)
		{
			transform4.GetComponent<NGuiInvGridCampfire>().SetTileEntityCampfire(_te);
		}
	}

	public override void Close()
	{
		this.m_gameManager.World.audioManager.PlayOneShot(this.m_gameManager.World.GetLocalPlayerId(), "Campfire/campfire_close");
		this.m_te.isClosingUI = true;
		this.setTEToGrids(null);
		if (!this.m_gameManager.IsEditMode())
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Campfire);
		}
		else
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.CampfireEditor);
		}
		// After the window is closed, the lock is released using the entity's world position and
		// its entityId.
		Vector3i toWorldPos = this.m_te.ToWorldPos();
		this.m_gameManager.TEUnlockServer(toWorldPos.x, toWorldPos.y, toWorldPos.z, this.m_te.entityId);
		this.windowManager.CloseBag();
	}
}
