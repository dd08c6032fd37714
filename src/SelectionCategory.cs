using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A category of SelectionBoxManager's boxes: its name, whether it is shown, its owner and its boxes by name.
/// </summary>
public class SelectionCategory
{
	public string name;

	public bool bVisible = true;

	public ISelectionBoxCallback callback;

	public Dictionary<string, Bounds> boxes = new Dictionary<string, Bounds>();
}
