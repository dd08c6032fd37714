// Stand-in for the UI plug-in: UIPanel, which draws the widgets below it in its depth and order.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public int sortingOrder;
	public float alpha = 1f;
	public Vector4 clipRange;
	public Vector4 baseClipRegion;
}
