/*
 * Stores one 16 × 16 layer of signed densities. A single sameValue stands for every cell until Set
 * writes a different value. At that point a 256-cell array is filled with sameValue and holds the
 * values from then on. Read and Write use the same format.
 */
using System.IO;

// The densities of one 16 x 16 layer of a chunk; a single value stands for the whole layer until two differ.
public class ChunkDensityLayer
{
	private sbyte sameValue;

	private sbyte[] data;

	public ChunkDensityLayer(sbyte _value)
	{
		this.sameValue = _value;
	}

	public static int CalcOffset(int _x, int _z)
	{
		// Masking wraps coordinates into the layer, so (17, 3) gives 1 + 48 = 49.
		return (_x & 15) + ((_z & 15) << 4);
	}

	public sbyte Get(int _offs)
	{
		return (this.data != null) ? this.data[_offs] : this.sameValue;
	}

	public void Set(int _offs, sbyte _v)
	{
		if (this.data == null)
		{
			// A write equal to the uniform value creates no array.
			if (_v == this.sameValue)
			{
				return;
			}
			this.data = new sbyte[256];
			for (int i = 0; i < 256; i++)
			{
				this.data[i] = this.sameValue;
			}
		}
		this.data[_offs] = _v;
	}

	public bool HasSameValue()
	{
		if (this.data == null)
		{
			return true;
		}
		// Once made, the array is kept; the layer is uniform only if all 256 cells equal cell 0.
		for (int i = 1; i < 256; i++)
		{
			if (this.data[i] != this.data[0])
			{
				return false;
			}
		}
		return true;
	}

	public void Write(BinaryWriter _bw)
	{
		// Format: sameValue, then a flag, then the 256 cells if the array exists; Read restores
		// both parts.
		_bw.Write(this.sameValue);
		_bw.Write(this.data != null);
		for (int i = 0; this.data != null && i < 256; i++)
		{
			_bw.Write(this.data[i]);
		}
	}

	public void Read(BinaryReader _br)
	{
		this.sameValue = _br.ReadSByte();
		this.data = null;
		if (_br.ReadBoolean())
		{
			this.data = new sbyte[256];
			for (int i = 0; i < 256; i++)
			{
				this.data[i] = _br.ReadSByte();
			}
		}
	}
}
