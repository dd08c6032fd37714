/*
 * Sets the stealth state and its reason on whichever player is local on the receiving side. The
 * package carries no entity id, so it reaches the right player only if it is sent to that player's
 * client alone.
 */
using System.IO;

// The server tells a player how well it is hidden from the zombies.
public class NetPackage_PlayerStealthState : Package
{
	private AIDirector.StealthState state;
	private AIDirector.StealthReason reason;

	public NetPackage_PlayerStealthState()
	{
	}

	public NetPackage_PlayerStealthState(AIDirector.StealthState _state, AIDirector.StealthReason _reason)
	{
		this.state = _state;
		this.reason = _reason;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerStealthState;
	}

	public override void Read(BinaryReader _reader)
	{
		// Each enum travels as one byte, so only values from 0 to 255 keep their meaning.
		this.state = (AIDirector.StealthState)_reader.ReadByte();
		this.reason = (AIDirector.StealthReason)_reader.ReadByte();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)this.state);
		_writer.Write((byte)this.reason);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityPlayerLocal localPlayer = _world.GetLocalPlayer();
		if (localPlayer != null)
		{
			localPlayer.StealthState = this.state;
			localPlayer.StealthReason = this.reason;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// Two bytes, one per enum.
		return 2;
	}
}
