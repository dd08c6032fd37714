/*
 * Carries a batch of block changes with the id of the player who made them. On the server, Process
 * first passes the package on through SetBlocksOnClients, and then every receiver applies the
 * changes with ChangeBlocks.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetPackage_SetBlock : Package
{

	public NetPackage_SetBlock()
	{
	}


	public NetPackage_SetBlock(PersistentPlayerData _persistentPlayerData, List<BlockChangeInfo> _blockChanges)
	{
		this.playerId = ((_persistentPlayerData != null) ? _persistentPlayerData.PlayerId : null);
		this.blockChanges = _blockChanges;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.SetBlock;
	}


	public override void Read(BinaryReader _reader)
	{
		this.playerId = _reader.ReadString();
		// Write sends a null id as an empty string, so an empty string is turned back into null
		// here to restore the original value.
		if (this.playerId.Length == 0)
		{
			this.playerId = null;
		}
		int num = (int)_reader.ReadInt16();
		this.blockChanges = new List<BlockChangeInfo>();
		for (int i = 0; i < num; i++)
		{
			BlockChangeInfo item = new BlockChangeInfo();
			item.Read(_reader);
			this.blockChanges.Add(item);
		}
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((this.playerId != null) ? this.playerId : string.Empty);
		int count = this.blockChanges.Count;
		// The count is a signed short, so a batch must hold at most 32767 changes for Read to see
		// the right number.
		_writer.Write((short)count);
		for (int i = 0; i < count; i++)
		{
			this.blockChanges[i].Write(_writer);
		}
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (Network.isServer)
		{
			_netConnectionCallback.SetBlocksOnClients(-1, this);
		}
		_netConnectionCallback.ChangeBlocks(this.playerId, this.blockChanges);
	}


	public override int GetEstimatedPackageSize()
	{
		return this.blockChanges.Count * 16;
	}


	private List<BlockChangeInfo> blockChanges;


	private string playerId;
}
