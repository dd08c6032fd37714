using System.Collections.Generic;
using System.IO;

// The persistent data of every player the server knows, by player id.
public class PersistentPlayerList
{
	public Dictionary<string, PersistentPlayerData> Players = new Dictionary<string, PersistentPlayerData>();

	// The player's data, or null for a player it does not know.
	public PersistentPlayerData GetPlayerData(string _playerId)
	{
		PersistentPlayerData data;
		this.Players.TryGetValue(_playerId, out data);
		return data;
	}

	public static PersistentPlayerList Read(BinaryReader _br)
	{
		PersistentPlayerList list = new PersistentPlayerList();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			PersistentPlayerData data = PersistentPlayerData.Read(_br);
			list.Players[data.PlayerId] = data;
		}
		return list;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.Players.Count);
		foreach (PersistentPlayerData data in this.Players.Values)
		{
			data.Write(_bw);
		}
	}

	public static void WriteEmpty(BinaryWriter _bw)
	{
		_bw.Write(0);
	}
}
