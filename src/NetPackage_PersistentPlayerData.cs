/*
 * Carries either a full persistent player record or an access-list event between two player ids,
 * chosen by the reason byte that leads the payload. Write and Read must branch the same way: New
 * and Login carry the record, the four ACL reasons carry two strings, and any other reason carries
 * nothing after the byte.
 */
using System.IO;

public class NetPackage_PersistentPlayerData : Package
{

	public NetPackage_PersistentPlayerData()
	{
	}


	public NetPackage_PersistentPlayerData(PersistentPlayerData ppData, string otherPlayerID, EnumPersistentPlayerDataReason reason)
	{
		this.ppData = ppData;
		this.reason = reason;
		this.otherId = otherPlayerID;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.PersistentPlayerData;
	}


	public override void Read(BinaryReader _reader)
	{
		this.reason = (EnumPersistentPlayerDataReason)_reader.ReadByte();
		switch (this.reason)
		{
		case EnumPersistentPlayerDataReason.New:
		case EnumPersistentPlayerDataReason.Login:
			this.ppData = PersistentPlayerData.Read(_reader);
			return;
		case EnumPersistentPlayerDataReason.ACL_Removed:
		case EnumPersistentPlayerDataReason.ACL_Invite:
		case EnumPersistentPlayerDataReason.ACL_AcceptedInvite:
		case EnumPersistentPlayerDataReason.ACL_DeclinedInvite:
			this.playerId = _reader.ReadString();
			this.otherId = _reader.ReadString();
			return;
		default:
			return;
		}
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)this.reason);
		switch (this.reason)
		{
		case EnumPersistentPlayerDataReason.New:
		case EnumPersistentPlayerDataReason.Login:
			this.ppData.Write(_writer);
			return;
		case EnumPersistentPlayerDataReason.ACL_Removed:
		case EnumPersistentPlayerDataReason.ACL_Invite:
		case EnumPersistentPlayerDataReason.ACL_AcceptedInvite:
		case EnumPersistentPlayerDataReason.ACL_DeclinedInvite:
			// For ACL reasons the first id is taken from ppData, so the sender must set ppData
			// even though only its PlayerId goes on the wire.
			_writer.Write(this.ppData.PlayerId);
			_writer.Write(this.otherId);
			return;
		default:
			return;
		}
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// After Read, ppData is non-null only for New and Login. ACL and unknown reasons fall
		// through to PersistentPlayerEvent with whatever ids were read, which are null for reasons
		// that carry none.
		if (this.ppData != null)
		{
			_netConnectionCallback.PersistentPlayerLogin(this.ppData);
			return;
		}
		_netConnectionCallback.PersistentPlayerEvent(this.playerId, this.otherId, this.reason);
	}


	public override int GetEstimatedPackageSize()
	{
		return 20;
	}


	private PersistentPlayerData ppData;


	private EnumPersistentPlayerDataReason reason;


	private string playerId;


	private string otherId;
}
