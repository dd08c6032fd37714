// Stand-in for the UI plug-in: UIGrid, which lays its children out in cells; nothing is drawn.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public bool repositionNow;

	public void Reposition()
	{
	}
}
