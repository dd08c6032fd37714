// Stand-in for the UI plug-in: UIWidget, the base of what it draws; it holds what is set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return this.color.a; }
		set { this.color.a = value; }
	}
}
