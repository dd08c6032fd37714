using System.Collections.Generic;
using System.IO;

// Where RegionFileManager keeps each chunk's bytes in a directory: streams to write and read one chunk, the keys a directory holds.
public abstract class RegionFileAccessAbstract
{
	public abstract void ReadDirectory(string _dir, HashSet<long> _chunkKeys);

	// The chunk's bytes are stored when the stream is closed.
	public abstract Stream GetOutputStream(string _dir, int _chunkX, int _chunkZ);

	// Null when the directory holds no such chunk.
	public abstract Stream GetInputStream(string _dir, int _chunkX, int _chunkZ);

	public abstract void Remove(string _dir, int _chunkX, int _chunkZ);

	public abstract void Close();
}
