/*
 * Builds a list of saved games found in the Saves folder of each level directory under a chosen
 * root, newest first. Each game folder counts only when it has a main.ttw file whose header can be
 * read. Unreadable headers are logged and skipped. Two arrays hold each row's level and game names
 * at the row's index, so selecting by name and reading the selected names work through these
 * shared indices.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListSavedGames : NGuiList
{
	protected GUICompList listBox;
	protected string directoy;
	protected string[] arrDirectories;
	protected string[] arrGames;

	public NGuiListSavedGames()
	{
	}

	public void SetDirectory(string _directoy)
	{
		directoy = _directoy;
		updateDirectoryList();
	}

	public void Select(string _sLevelName, string _sGameName)
	{
		// arrGames is assigned only by updateDirectoryList, so this expects SetDirectory to have
		// run.
		for (int i = 0; i < arrGames.Length; i++)
		{
			if (arrDirectories[i].Equals(_sLevelName) && arrGames[i].Equals(_sGameName))
			{
				Select(i);
				return;
			}
		}
	}

	public string GetGameName()
	{
		if (SelectedListIndex >= 0 && SelectedListIndex < arrGames.Length)
			return arrGames[SelectedListIndex];
		return null;
	}

	public string GetLevelName()
	{
		if (SelectedListIndex >= 0 && SelectedListIndex < arrDirectories.Length)
			return arrDirectories[SelectedListIndex];
		return null;
	}

	protected virtual void updateDirectoryList()
	{
		List<NGuiListItem> items = new List<NGuiListItem>();

		List<string> arrNewDirectories = new List<string>(), arrNewGames = new List<string>();
		DirectoryInfo parent = new DirectoryInfo(directoy);
		DirectoryInfo[] directories = parent.GetDirectories();
		List<SavedGameInfo> list = new List<SavedGameInfo>();

		DirectoryInfo directoryInfo;
		for (int i = 0; i < directories.Length; i++)
		{
			directoryInfo = directories[i];
			string path1 = directoryInfo.FullName + "/Saves";
			if (Directory.Exists(path1))
			{
				DirectoryInfo[] directories2 = new DirectoryInfo(path1).GetDirectories();
				DirectoryInfo gameinfo;
				for (int j = 0; j < directories2.Length; j++)
				{
					gameinfo = directories2[j];
					string path2 = gameinfo.FullName + "/main.ttw";
					if (GameUtils.FileExists(path2))
					{
						try
						{
							WorldFileHeader wfh = new WorldFileHeader();
							wfh.Load(path2);
							// Hour and minute are padded to two digits, so hour 7 and minute 5
							// show as "07:05". The last-played time uses the UTC write time of
							// main.ttw.
							string sListItem = string.Format(
								"{0} - {1}\nDay: {2} Time: {3}:{4} - Last played: {5} - {6}", 
								directoryInfo.Name, 
								gameinfo.Name, 
								StaticDirectories.GetWorldDay(wfh.worldTime), 
								StaticDirectories.GetWorldHour(wfh.worldTime).ToString("D2"), 
								StaticDirectories.GetWorldMinute(wfh.worldTime).ToString("D2"), 
								File.GetLastWriteTimeUtc(path2).ToShortDateString(), 
								File.GetLastWriteTimeUtc(path2).ToShortTimeString());

							list.Add(new SavedGameInfo(File.GetLastWriteTimeUtc(path2), sListItem, directoryInfo.Name, gameinfo.Name));
						}
						catch (System.Exception e)
						{
							UnityEngine.Debug.LogWarning("Error reading header of level '" + path2 + "'. Ignoring. Msg: " + e.Message);
						}
					}
				}
			}
		}
		
		// Negating the comparison sorts by descending write time, so a save written later comes
		// before an older one.
		list.Sort(delegate (SavedGameInfo _e1, SavedGameInfo _e2) { return -1 * _e1.dateTime.CompareTo(_e2.dateTime); });
		foreach (SavedGameInfo ti in list)
		{
			items.Add(new NGuiListItem(ti.listItem, Color.white));
			arrNewDirectories.Add(ti.dir);
			arrNewGames.Add(ti.game);
		}

		// Both arrays are filled in the same sorted order as the rows, so index i names the level
		// and game shown in row i.
		arrDirectories = arrNewDirectories.ToArray();
		arrGames = arrNewGames.ToArray();

		SetContent(items.ToArray());
	}

	private struct SavedGameInfo
	{
		public System.DateTime dateTime;
		public string listItem;
		public string dir;
		public string game;

		public SavedGameInfo(System.DateTime _dateTime, string _listItem, string _dir, string _game)
		{
			this.dateTime = _dateTime;
			this.listItem = _listItem;
			this.dir = _dir;
			this.game = _game;
		}
	}
}
