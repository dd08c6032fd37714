using System.IO;
using UnityEngine;

// The main.ttw file of a world or save: world time and the extent its chunk provider reports.
public class WorldFileHeader
{
	private const uint cVersion = 1u;

	public ulong worldTime;

	public bool bHasExtent;

	public Vector3 extentMin;

	public Vector3 extentMax;

	public void SetFrom(World _world, IChunkProvider _chunkProvider)
	{
		this.worldTime = _world.gameTime;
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
		}
	}
}
