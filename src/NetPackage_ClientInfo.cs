/*
 * Spreads each connected client's average ping to every peer. The sending constructor resolves
 * each client to its entity, records the ping on that entity, and collects entity ids and pings
 * into two parallel lists. Write and Read carry those pairs, and Process copies each ping back
 * onto the matching EntityAlive.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetPackage_ClientInfo : Package
{

	public NetPackage_ClientInfo()
	{
	}


	public NetPackage_ClientInfo(GameWorld _world, ICollection<ClientInfo> _clients, ConnectionManager _cm)
	{
		this.entityIds.Clear();
		this.clientPings.Clear();
		foreach (ClientInfo clientInfo in _clients)
		{
			int entityIdForClientId = _cm.GetEntityIdForClientId(clientInfo.clientId);
			// Clients with no entity, or whose entity is not EntityAlive, are skipped, so the
			// lists can hold fewer entries than the client collection.
			if (entityIdForClientId != Entity2.InvalidId)
			{
				EntityAlive entityAlive = _world.GetEntity(entityIdForClientId) as EntityAlive;
				if (entityAlive != null)
				{
					entityAlive.pingToServer = Network.GetAveragePing(clientInfo.networkPlayer);
					this.entityIds.Add(entityIdForClientId);
					this.clientPings.Add(entityAlive.pingToServer);
				}
			}
		}
	}


	public override PackageType GetPackageType()
	{
		return PackageType.ClientInfo;
	}


	public override void Read(BinaryReader _reader)
	{
		this.entityIds.Clear();
		this.clientPings.Clear();
		// The count is an unsigned 16-bit value and each ping a signed 16-bit one, matching Write.
		// Both lists are cleared first so a reused package keeps no old pairs.
		int num = (int)_reader.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			this.entityIds.Add(_reader.ReadInt32());
			this.clientPings.Add((int)_reader.ReadInt16());
		}
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((ushort)this.entityIds.Count);
		for (int i = 0; i < this.entityIds.Count; i++)
		{
			_writer.Write(this.entityIds[i]);
			_writer.Write((short)this.clientPings[i]);
		}
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		for (int i = 0; i < this.entityIds.Count; i++)
		{
			EntityAlive entityAlive = _world.GetEntity(this.entityIds[i]) as EntityAlive;
			if (entityAlive != null)
			{
				entityAlive.pingToServer = this.clientPings[i];
			}
		}
	}


	public override int GetEstimatedPackageSize()
	{
		return 40;
	}


	private List<int> entityIds = new List<int>();


	private List<int> clientPings = new List<int>();
}
