using System.Collections.Generic;
using System.IO;

// What the server keeps of a player between games: its id and the players it allows (its ACL).
public class PersistentPlayerData
{
	public string PlayerId;
	public List<string> ACL = new List<string>();

	public static PersistentPlayerData Read(BinaryReader _br)
	{
		PersistentPlayerData data = new PersistentPlayerData();
		data.PlayerId = _br.ReadString();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			data.ACL.Add(_br.ReadString());
		}
		return data;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.PlayerId);
		_bw.Write(this.ACL.Count);
		for (int i = 0; i < this.ACL.Count; i++)
		{
			_bw.Write(this.ACL[i]);
		}
	}
}
