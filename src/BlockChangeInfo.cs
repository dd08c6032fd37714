/*
 * Writes one block change to a binary stream and reads it back. Write emits a byte of cluster
 * index, three 32-bit coordinates and the raw 32-bit block value, and Read takes them in the same
 * order.
 */
using System.IO;

// One block change as it travels in a NetPackage_SetBlock: cluster, position and new value.
public class BlockChangeInfo
{
	public int clrIdx;

	public Vector3i pos;

	public BlockValue blockValue;

	public BlockChangeInfo()
	{
	}

	public BlockChangeInfo(int _clrIdx, Vector3i _pos, BlockValue _blockValue)
	{
		this.clrIdx = _clrIdx;
		this.pos = _pos;
		this.blockValue = _blockValue;
	}

	public void Read(BinaryReader _br)
	{
		// The cluster index travels as one byte, so only 0-255 comes back unchanged.
		this.clrIdx = _br.ReadByte();
		this.pos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		this.blockValue = new BlockValue(_br.ReadUInt32());
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((byte)this.clrIdx);
		_bw.Write(this.pos.x);
		_bw.Write(this.pos.y);
		_bw.Write(this.pos.z);
		_bw.Write(this.blockValue.rawData);
	}
}
