// Stand-in for the UI plug-in: UIGrid, which lays its children out in cells; nothing is drawn.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public bool repositionNow;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
	}
}
