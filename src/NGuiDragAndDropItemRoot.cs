/*
 * Holds the shared drag state: the transform that dragged items are moved under, the item being
 * dragged, and the UIRoot used for scaling. Update keeps that item at the mouse each frame.
 */
using UnityEngine;

public class NGuiDragAndDropItemRoot : MonoBehaviour
{
	public static Transform root;

	public Transform UIRootTransform;

	public static NGuiDragAndDropItem item;

	public static UIRoot uiRoot;

	private static float PixelRatioFactor;

	private static int lastScreenHeight;

	protected void Awake()
	{
		NGuiDragAndDropItemRoot.root = base.transform;
		NGuiDragAndDropItemRoot.uiRoot = this.UIRootTransform.GetComponent<UIRoot>();
	}

	/// <summary>
	/// Caches pixelSizeAdjustment and reads it again when the cache is zero or the screen height
	/// changes.
	/// </summary>
	public static float GetPixelRatioFactor(UIRoot _uiRoot)
	{
		if (NGuiDragAndDropItemRoot.PixelRatioFactor == 0f || Screen.height != NGuiDragAndDropItemRoot.lastScreenHeight)
		{
			NGuiDragAndDropItemRoot.PixelRatioFactor = _uiRoot.pixelSizeAdjustment;
			NGuiDragAndDropItemRoot.lastScreenHeight = Screen.height;
		}
		return NGuiDragAndDropItemRoot.PixelRatioFactor;
	}

	protected void Update()
	{
		if (NGuiDragAndDropItemRoot.item != null)
		{
			// Screen coordinates are centred, shifted 30 pixels down and scaled, with z -3 in
			// front. A mouse at (960, 540) on a 1920x1080 screen gives (0, -30) times the factor.
			NGuiDragAndDropItemRoot.item.transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2) * NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot), (Input.mousePosition.y - Screen.height / 2 - 30f) * NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot), -3f);
		}
	}
}
