/*
 * Reads and writes bytes, Vector3s and Quaternions through BinaryReader and BinaryWriter, as
 * floats in x, y, z (then w) order. Raw Streams get an Int32 in little-endian order.
 */
using System.IO;
using UnityEngine;

public static class VectorIO
{
	public static void Write(BinaryWriter _bw, byte _v)
	{
		_bw.Write(_v);
	}

	public static byte ReadByte(BinaryReader _br)
	{
		return _br.ReadByte();
	}

	public static void Write(BinaryWriter _bw, Vector3 _v)
	{
		_bw.Write(_v.x);
		_bw.Write(_v.y);
		_bw.Write(_v.z);
	}

	public static Vector3 ReadVector3(BinaryReader _br)
	{
		return new Vector3(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
	}

	public static void Write(BinaryWriter _bw, Quaternion _q)
	{
		_bw.Write(_q.x);
		_bw.Write(_q.y);
		_bw.Write(_q.z);
		_bw.Write(_q.w);
	}

	public static Quaternion ReadQuaterion(BinaryReader _br)
	{
		return new Quaternion(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
	}

	// Little-endian, as BinaryWriter writes it.
	public static void Write(Stream _stream, int _v)
	{
		// The shifts take the lowest byte first, so 0x01020304 goes out as 04 03 02 01.
		_stream.Write(new byte[] { (byte)_v, (byte)(_v >> 8), (byte)(_v >> 16), (byte)(_v >> 24) }, 0, 4);
	}

	// Waits for all four bytes; a stream that ends first throws EndOfStreamException.
	public static int ReadInt32(Stream _stream)
	{
		int v = 0;
		for (int i = 0; i < 4; i++)
		{
			int b = _stream.ReadByte();
			if (b < 0)
			{
				throw new EndOfStreamException();
			}
			// Byte i fills bits 8i to 8i+7. A fourth byte of 128 or more sets the sign bit, which
			// gives a negative int.
			v |= b << (8 * i);
		}
		return v;
	}
}
