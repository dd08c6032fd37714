using UnityEngine;

/// <summary>
/// A part of a window of the engine's GUI that draws itself in its rect.
/// </summary>
public abstract class GUIComp
{
	public Rect rect;

	public abstract void OnGUI();
}
