using System.Collections.Generic;

/// <summary>
/// A player's map: the map colours (15 bits each, one per block column) of each chunk seen, by chunk key.
/// </summary>
public class MapChunkDatabase
{
	private Dictionary<long, ushort[]> chunks = new Dictionary<long, ushort[]>();

	public bool Contains(long _key)
	{
		return this.chunks.ContainsKey(_key);
	}

	public ushort[] GetMapColors(long _key)
	{
		ushort[] colors;
		this.chunks.TryGetValue(_key, out colors);
		return colors;
	}

	public void Add(long _key, ushort[] _colors)
	{
		this.chunks[_key] = _colors;
	}
}
