using System.IO;
using UnityEngine;

// The main.ttw file of a world or save: world time, the extent its chunk provider reports and the id of the game mode it is played in.
public class WorldFileHeader
{
	private const uint cVersion = 1u;

	public ulong worldTime;

	public bool bHasExtent;

	public Vector3 extentMin;

	public Vector3 extentMax;

	public int activeGameMode;

	public void SetFrom(World _world, IChunkProvider _chunkProvider)
	{
		this.worldTime = _world.gameTime;
		this.activeGameMode = GameStats.GetInt(EnumGameStats.GameModeId);
		this.bHasExtent = _chunkProvider.GetWorldExtent(out this.extentMin, out this.extentMax);
	}

	public void ResetDynamicData()
	{
		this.worldTime = 0UL;
	}

	public void Save(string _path)
	{
		using (BinaryWriter bw = new BinaryWriter(File.Create(_path)))
		{
			bw.Write((byte)116);
			bw.Write((byte)116);
			bw.Write((byte)119);
			bw.Write((byte)0);
			bw.Write(WorldFileHeader.cVersion);
			bw.Write(this.worldTime);
			bw.Write(this.bHasExtent);
			VectorIO.Write(bw, this.extentMin);
			VectorIO.Write(bw, this.extentMax);
			bw.Write(this.activeGameMode);
		}
	}

	/// <summary>
	/// Reads a file that Save wrote; one of another kind or version throws.
	/// </summary>
	public void Load(string _path)
	{
		using (BinaryReader br = new BinaryReader(File.OpenRead(_path)))
		{
			if (br.ReadByte() != 116 || br.ReadByte() != 116 || br.ReadByte() != 119 || br.ReadByte() != 0 || br.ReadUInt32() != WorldFileHeader.cVersion)
			{
				throw new IOException("Not a world header of version " + WorldFileHeader.cVersion);
			}
			this.worldTime = br.ReadUInt64();
			this.bHasExtent = br.ReadBoolean();
			this.extentMin = VectorIO.ReadVector3(br);
			this.extentMax = VectorIO.ReadVector3(br);
			this.activeGameMode = br.ReadInt32();
		}
	}
}
