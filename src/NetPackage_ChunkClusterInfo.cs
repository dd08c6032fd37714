/*
 * Describes a chunk cluster's extent, block size, sizing mode, parent transform name and placement
 * so a peer can set up the same cluster. The constructor snapshots the cluster, and Write and Read
 * move the fields in one fixed order. Process hands them all to the connection callback's
 * ChunkClusterInfo once a world exists.
 */
using System.IO;
using UnityEngine;

public class NetPackage_ChunkClusterInfo : Package
{

	public NetPackage_ChunkClusterInfo()
	{
	}


	public NetPackage_ChunkClusterInfo(int _id, ChunkCluster _chunkCluster)
	{
		this.clusterId = _id;
		this.blockWidth = _chunkCluster.BlockSize;
		this.chunkMinPos = _chunkCluster.ChunkMinPos;
		this.chunkMaxPos = _chunkCluster.ChunkMaxPos;
		// The wire flag means dynamic, the inverse of IsFixedSize, so a fixed-size cluster sends
		// false.
		this.bDynamicSize = !_chunkCluster.IsFixedSize;
		this.parentTransformName = _chunkCluster.ParentTransform.name;
		this.clusterPos = _chunkCluster.Position;
		this.clusterRot = _chunkCluster.Rotation;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.ChunkClusterInfo;
	}


	public override void Read(BinaryReader _reader)
	{
		// Id and block width travel as unsigned 16-bit values, which limits them to 0 to 65535; an
		// id of 65536 arrives as 0.
		this.clusterId = (int)_reader.ReadUInt16();
		this.blockWidth = (int)_reader.ReadUInt16();
		// Each Vector2i is read as x then y, matching the order Write emits them, with min before
		// max.
		this.chunkMinPos = new Vector2i(_reader.ReadInt32(), _reader.ReadInt32());
		this.chunkMaxPos = new Vector2i(_reader.ReadInt32(), _reader.ReadInt32());
		this.bDynamicSize = _reader.ReadBoolean();
		this.parentTransformName = _reader.ReadString();
		this.clusterPos = VectorIO.ReadVector3(_reader);
		this.clusterRot = VectorIO.ReadQuaterion(_reader);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((ushort)this.clusterId);
		_writer.Write((ushort)this.blockWidth);
		_writer.Write(this.chunkMinPos.x);
		_writer.Write(this.chunkMinPos.y);
		_writer.Write(this.chunkMaxPos.x);
		_writer.Write(this.chunkMaxPos.y);
		_writer.Write(this.bDynamicSize);
		_writer.Write(this.parentTransformName);
		VectorIO.Write(_writer, this.clusterPos);
		VectorIO.Write(_writer, this.clusterRot);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		_netConnectionCallback.ChunkClusterInfo(this.clusterId, this.blockWidth, this.bDynamicSize, this.chunkMinPos, this.chunkMaxPos, this.parentTransformName, this.clusterPos, this.clusterRot);
	}


	public override int GetEstimatedPackageSize()
	{
		return 40;
	}


	private int clusterId;


	private int blockWidth;


	private Vector2i chunkMinPos;


	private Vector2i chunkMaxPos;


	private bool bDynamicSize;


	private string parentTransformName;


	private Vector3 clusterPos;


	private Quaternion clusterRot;
}
