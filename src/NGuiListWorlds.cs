using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lists the names of the immediate subdirectories of the given directory as rows, in the order
/// GetDirectories returns them, rebuilding whenever SetDirectory is called.
/// </summary>
public class NGuiListWorlds : NGuiList
{
	protected GUICompList listBox;
	protected string directoy;

	public NGuiListWorlds()
	{
	}

	public void SetDirectory(string _directoy)
	{
		directoy = _directoy;
		updateDirectoryList();
	}

	protected virtual void updateDirectoryList()
	{
		List<NGuiListItem> items = new List<NGuiListItem>();

		DirectoryInfo parent = new DirectoryInfo(directoy);
		DirectoryInfo[] directories = parent.GetDirectories();

		DirectoryInfo directoryInfo;
		for (int i = 0; i < directories.Length; i++)
		{
			directoryInfo = directories[i];
			items.Add(new NGuiListItem(directoryInfo.Name, Color.white));
		}

		SetContent(items.ToArray());
	}
}
