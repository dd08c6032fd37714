using System.IO;

// The stream RegionFileAccessMultipleChunks hands out to write one chunk; closing it stores the bytes in the region file.
public class RegionFileChunkStream : MemoryStream
{
	private RegionFileAccessMultipleChunks access;

	private string dir;

	private int chunkX;

	private int chunkZ;

	public RegionFileChunkStream(RegionFileAccessMultipleChunks _access, string _dir, int _chunkX, int _chunkZ)
	{
		this.access = _access;
		this.dir = _dir;
		this.chunkX = _chunkX;
		this.chunkZ = _chunkZ;
	}

	protected override void Dispose(bool _disposing)
	{
		if (_disposing && this.access != null)
		{
			this.access.Write(this.dir, this.chunkX, this.chunkZ, this.GetBuffer(), (int)this.Length);
			this.access = null;
		}
		base.Dispose(_disposing);
	}
}
