/*
 * Keeps favorite game servers in one game-prefs string. Connect reads it and parses it through
 * LoadData into the in-memory list. RegisterGame and RemoveGame change the list and write it back
 * at once through SaveData. Disconnect saves before clearing the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FavoriteServers : MasterServerConnection
{
    private List<GameServerInfo> gameservers;
    private string savedData;

    override public bool Connect(MonoBehaviour _mono)
    {
        // The list must exist before LoadData, which appends to it. A failed read resets the
        // stored pref, so the next Connect reads an empty string.
        gameservers = new List<GameServerInfo>();
        try
        {
            this.savedData = GamePrefs.GetString(EnumGamePrefs.FavoriteServersList);
        }
        catch (Exception ex)
        {
            Log.Error("Error retrieving favorites data." + "\n" + ex.Message + "\n" + ex.StackTrace);
            GamePrefs.Set(EnumGamePrefs.FavoriteServersList, String.Empty);
            this.savedData = String.Empty;
        }
        this.LoadData();
        return true;
    }

    override public void Disconnect()
    {
        this.SaveData();
        this.gameservers.Clear();
    }

    override public IEnumerator RegisterGame(GameServerInfo gameInfo)
    {
        if (this.gameservers != null)
            this.gameservers.Add(gameInfo);
        this.SaveData();
        yield return new WaitForEndOfFrame();
    }

    public void RemoveGame(GameServerInfo gameInfo)
    {
        this.gameservers.Remove(gameInfo);
        this.SaveData();
    }

    override public List<GameServerInfo> GetGameServerList()
    {
        return this.gameservers;
    }

    protected void LoadData()
    {
        // Empty data means no favorites. Returning here also keeps the last-character check below
        // from indexing an empty string.
        if (this.savedData.Length == 0)
            return;
        char separator = '`';
        // Data without a backtick is either one entry or a list in the older ';' format. The whole
        // string is tried as one entry, and ';' is used only if that entry is not valid. For
        // example, "a;b;" is trimmed to "a;b" and split into two entries.
        if (this.savedData.Contains(separator.ToString()) == false)
        {
            GameServerInfo testIfOldFormat = new GameServerInfo(this.savedData);
            if (testIfOldFormat.IsValid == false)
                separator = ';';
        }
        // A trailing separator is cut off first; without that, Split would add an empty entry at
        // the end.
        string data = this.savedData;
        if (data[data.Length - 1] == separator)
            data = data.Substring(0, data.Length - 1);
        string[] serverData = data.Split(separator);
        foreach (string info in serverData)
        {
            GameServerInfo gameInfo = new GameServerInfo();
            gameInfo.BuildInfoFromString(info);
            this.gameservers.Add(gameInfo);
        }
    }

    protected void SaveData()
    {
        string serverData = String.Empty;
        foreach (GameServerInfo gameInfo in this.gameservers)
        {
            // Every entry gets a trailing backtick, the last one included, and LoadData trims it.
            // An empty list stores an empty string.
            serverData += gameInfo.ToString() + "`";
        }
        GamePrefs.Set(EnumGamePrefs.FavoriteServersList, serverData);

    }

    override public void SetPlayerCount(int count)
    {

    }
}
