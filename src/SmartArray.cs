/*
 * Reads and sets values by x, y and z, creating the byte array on the first non-zero set, while
 * clear drops it; write and read store a presence flag followed by the packed bytes, which read
 * expects to be size / 2 long.
 */
using System.IO;

// A 3D array of 4-bit values packed two to a byte; it holds no bytes while every value is 0.
public class SmartArray
{
	private int xBits;

	private int yBits;

	private int size;

	private byte[] data;

	public SmartArray(int _xBits, int _yBits, int _zBits)
	{
		this.xBits = _xBits;
		this.yBits = _yBits;
		this.size = 1 << (_xBits + _yBits + _zBits);
	}

	public byte get(int _x, int _y, int _z)
	{
		if (this.data == null)
		{
			return 0;
		}
		// x fills the low bits, then y, then z; with xBits 4 and yBits 8, (1, 2, 3) gives 1 + 32 +
		// 12288 = 12321, the high nibble of byte 6160.
		int idx = _x + (_y << this.xBits) + (_z << (this.xBits + this.yBits));
		return (byte)((this.data[idx >> 1] >> ((idx & 1) << 2)) & 15);
	}

	public void set(int _x, int _y, int _z, byte _v)
	{
		if (this.data == null)
		{
			if (_v == 0)
			{
				return;
			}
			this.data = new byte[this.size / 2];
		}
		int idx = _x + (_y << this.xBits) + (_z << (this.xBits + this.yBits));
		int shift = (idx & 1) << 2;
		// Only the value's low 4 bits are kept; the neighbouring nibble is left as it was.
		this.data[idx >> 1] = (byte)((this.data[idx >> 1] & ~(15 << shift)) | ((_v & 15) << shift));
	}

	public void clear()
	{
		this.data = null;
	}

	public int sizePacked()
	{
		return (this.data != null) ? this.data.Length : 0;
	}

	public void write(BinaryWriter _bw)
	{
		_bw.Write(this.data != null);
		if (this.data != null)
		{
			_bw.Write(this.data);
		}
	}

	public void read(BinaryReader _br)
	{
		this.data = _br.ReadBoolean() ? _br.ReadBytes(this.size / 2) : null;
	}
}
