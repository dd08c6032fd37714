/*
 * Relays an item action's firing state for one entity's item slot, with an optional muzzle
 * position and direction. Process sends it to the game manager's server handler on a local world
 * and to the client handler on a remote one.
 */
using System.IO;
using UnityEngine;

public class NetPackage_ItemActionEffects : Package
{

	public NetPackage_ItemActionEffects()
	{
	}


	public NetPackage_ItemActionEffects(int _entityId, int _slotIdx, int _actionIdx, ItemActionFiringState _firingState, Vector3 _startPos, Vector3 _direction)
	{
		this.entityId = _entityId;
		// Slot and action indices are cut to a byte, so values above 255 wrap; for example, 257
		// becomes 1.
		this.slotIdx = (byte)_slotIdx;
		this.actionIdx = (byte)_actionIdx;
		this.firingState = _firingState;
		this.muzzlePos = _startPos;
		this.fwd = _direction;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.ItemActionEffects;
	}


	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.slotIdx = _reader.ReadByte();
		this.actionIdx = _reader.ReadByte();
		this.firingState = (ItemActionFiringState)_reader.ReadByte();
		if (_reader.ReadBoolean())
		{
			this.muzzlePos = VectorIO.ReadVector3(_reader);
			this.fwd = VectorIO.ReadVector3(_reader);
			return;
		}
		this.muzzlePos = Vector3.zero;
		this.fwd = Vector3.zero;
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.slotIdx);
		_writer.Write(this.actionIdx);
		_writer.Write((byte)this.firingState);
		// The vectors are sent only when at least one is nonzero, and then both are written even
		// if only fwd is set. When both are zero, a single false flag replaces them and Read
		// restores both to zero.
		bool flag = !this.muzzlePos.Equals(Vector3.zero) || !this.fwd.Equals(Vector3.zero);
		_writer.Write(flag);
		if (flag)
		{
			VectorIO.Write(_writer, this.muzzlePos);
			VectorIO.Write(_writer, this.fwd);
		}
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		// IsRemote chooses the path: a local world calls ItemActionEffectsServer and a remote one
		// calls ItemActionEffectsClient, both with the byte fields widened back to int.
		if (!_world.IsRemote())
		{
			_world.GetGameManager().ItemActionEffectsServer(this.entityId, (int)this.slotIdx, (int)this.actionIdx, (int)this.firingState, this.muzzlePos, this.fwd);
			return;
		}
		_world.GetGameManager().ItemActionEffectsClient(this.entityId, (int)this.slotIdx, (int)this.actionIdx, (int)this.firingState, this.muzzlePos, this.fwd);
	}


	public override int GetEstimatedPackageSize()
	{
		return 50;
	}


	private int entityId;


	private byte slotIdx;


	private byte actionIdx;


	private ItemActionFiringState firingState;


	private Vector3 muzzlePos;


	private Vector3 fwd;
}
