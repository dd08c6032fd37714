// Stand-in for the UI plug-in: UIRoot, the top of the UI; the screen's size is fixed, so pixels are not scaled.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}
