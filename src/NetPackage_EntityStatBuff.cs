/*
 * Carries one buff change for an entity over the network. The sender fills it from a live Buff and
 * writes either a buff id (Remove) or the buff's serialized blob (Add, Update). The receiver reads
 * that back, and Process applies it to the entity's Stats. When the world processing it is not
 * remote, an Update is broadcast again to the entity's trackers, excluding the instigator.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntityStatBuff : Package
{
	public enum BuffAction
	{
		Add,
		Remove,
		Update,
	}

	private int m_EntityId;
	private int m_ExclPlayer;
	private int m_RemoveId;
	private Buff m_AddBuff;
	private Buff.NetBlob m_UpdateBuff;
	private BuffAction m_Command;

	public NetPackage_EntityStatBuff()
	{
	}

	public NetPackage_EntityStatBuff(EntityAlive entity, int instigatorId, Buff buff, BuffAction cmd)
	{
		m_EntityId = entity.entityId;
		m_RemoveId = buff.NetId;
		m_ExclPlayer = instigatorId;
		m_AddBuff = buff;
		m_Command = cmd;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityStatBuff;
	}

	public override void Read(BinaryReader _reader)
	{
		m_EntityId = _reader.ReadInt32();
		m_ExclPlayer = _reader.ReadInt32();
		m_Command = (BuffAction) _reader.ReadByte();
		// After the entity id, excluded player and command byte comes either the int id or the
		// blob, so this branch must match the one in Write.
		if (m_Command == BuffAction.Remove)
		{
			m_RemoveId = _reader.ReadInt32();
		}
		else
		{
			m_UpdateBuff = Buff.ReadNetBlob(_reader);
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);

		_writer.Write(m_EntityId);
		_writer.Write(m_ExclPlayer);
		_writer.Write((byte) m_Command);
		if (m_Command == BuffAction.Remove)
		{
			_writer.Write(m_RemoveId);
		}
		else
		{
			m_AddBuff.WriteBlob(_writer);
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}

		var le = _world.GetEntity(m_EntityId) as EntityAlive;
		if (le != null)
		{
			Buff buff = null;
			switch (m_Command)
			{
				case BuffAction.Update:
				case BuffAction.Add:
					// Add and Update both look up an existing buff by the blob's id, and a buff
					// that is found is overwritten from the blob, so a repeated Add acts like an
					// Update.
					buff = le.Stats.FindBuff(m_UpdateBuff.BuffNetId);
					if (buff == null)
					{
						if (m_Command != BuffAction.Update)
						{
							buff = Buff.NewFromNetBlob(le, m_UpdateBuff);
							le.Stats.AddBuff(buff, m_ExclPlayer, _world.IsRemote());
						}
						else
						{
							// An Update for a buff the entity does not have is dropped, and that
							// includes the broadcast below.
							return;
						}
					}
					else
					{
						buff.ParseBlob(m_UpdateBuff);
					}
					break;

				case BuffAction.Remove:
					le.Stats.RemoveBuff(m_RemoveId, m_ExclPlayer, _world.IsRemote());
					break;
			}

			// echo back to all clients
			if (!_world.IsRemote())
			{
				if (m_Command == BuffAction.Update)
				{
					// The new package reuses the buff that was just updated, so its Write sends
					// the state after the blob was applied.
					var pkg = new NetPackage_EntityStatBuff
					{
						m_EntityId = le.entityId,
						m_ExclPlayer = m_ExclPlayer,
						m_AddBuff = buff,
						m_RemoveId = m_RemoveId,
						m_Command = m_Command,
					};

					_world.entitySpawner.BroadcastToTrackers(m_EntityId, m_ExclPlayer, pkg);
				}
			}
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 0;
	}
}
