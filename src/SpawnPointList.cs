/*
 * Keeps spawn block positions as a list that can be replaced wholesale. Read and Write use one
 * layout: an Int32 count, then each point's x, y and z as Int32s.
 */
using System.Collections.Generic;
using System.IO;

// The block positions players may spawn at.
public class SpawnPointList : List<Vector3i>
{
	public void Set(List<Vector3i> _points)
	{
		this.Clear();
		this.AddRange(_points);
	}

	public void Read(BinaryReader _br)
	{
		// Read clears first, so points read before a failing read stay in the list.
		this.Clear();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			this.Add(new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32()));
		}
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.Count);
		for (int i = 0; i < this.Count; i++)
		{
			_bw.Write(this[i].x);
			_bw.Write(this[i].y);
			_bw.Write(this[i].z);
		}
	}
}
