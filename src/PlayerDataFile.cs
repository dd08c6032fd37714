using System.IO;
using UnityEngine;

// A player's saved state: where it stands and where it looks.
public class PlayerDataFile
{
	public const string EXT = "plr";
	public Vector3 pos;
	public Vector3 rot;

	public void FromPlayer(EntityPlayer _player)
	{
		this.pos = _player.position;
		this.rot = _player.rotation;
	}

	// _version is the version the data was written by (uint.MaxValue: this one); all versions share this layout.
	public void Read(BinaryReader _br, uint _version)
	{
		this.pos = VectorIO.ReadVector3(_br);
		this.rot = VectorIO.ReadVector3(_br);
	}

	public void Write(BinaryWriter _bw)
	{
		VectorIO.Write(_bw, this.pos);
		VectorIO.Write(_bw, this.rot);
	}
}
