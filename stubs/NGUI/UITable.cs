// Stand-in for the UI plug-in: UITable, which lays its children out in rows and columns; nothing is drawn.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
	}
}
