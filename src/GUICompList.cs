using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list box of text lines in the engine's GUI, one of which can be selected.
/// </summary>
public class GUICompList
{
	private Rect rect;

	private List<string> lines = new List<string>();

	private int selected = -1;

	private Vector2 scrollPosition;

	public GUICompList(Rect _rect)
	{
		this.rect = _rect;
	}

	public void AddLine(string _line)
	{
		this.lines.Add(_line);
	}

	/// <summary>
	/// The selected line, null while none is.
	/// </summary>
	public string SelectedEntry
	{
		get { return (this.selected >= 0) ? this.lines[this.selected] : null; }
	}

	public void SelectEntry(string _line)
	{
		this.selected = this.lines.IndexOf(_line);
	}

	/// <summary>
	/// Draws the lines in a scroll view of the list's size; a line clicked becomes the selected one.
	/// </summary>
	public void OnGUILayout()
	{
		this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, GUILayout.Width(this.rect.width), GUILayout.Height(this.rect.height));
		for (int i = 0; i < this.lines.Count; i++)
		{
			if (GUILayout.Toggle(i == this.selected, this.lines[i]))
			{
				this.selected = i;
			}
		}
		GUILayout.EndScrollView();
	}
}
