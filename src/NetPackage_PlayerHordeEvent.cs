/*
 * Notifies players of a horde event at a position, and only a local player within maxDist of that
 * position handles it. The event goes as one byte, followed by the three position floats and the
 * distance.
 */
using System.IO;
using UnityEngine;

public class NetPackage_PlayerHordeEvent : Package
{

	public NetPackage_PlayerHordeEvent()
	{
	}


	public NetPackage_PlayerHordeEvent(AIDirector.HordeEvent _event, Vector3 pos, float maxDist)
	{
		this._event = _event;
		this.pos = pos;
		this.maxDist = maxDist;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.PlayerHordeEvent;
	}


	public override void Read(BinaryReader _reader)
	{
		int value = (int)_reader.ReadByte();
		this._event = (AIDirector.HordeEvent)value;
		this.pos.x = _reader.ReadSingle();
		this.pos.y = _reader.ReadSingle();
		this.pos.z = _reader.ReadSingle();
		this.maxDist = _reader.ReadSingle();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)this._event);
		_writer.Write(this.pos.x);
		_writer.Write(this.pos.y);
		_writer.Write(this.pos.z);
		_writer.Write(this.maxDist);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityPlayerLocal localPlayer = _world.GetLocalPlayer();
		if (localPlayer == null)
		{
			return;
		}
		// Compares squared lengths to avoid a square root. With maxDist 10 the limit is 100, so an
		// offset of (6, 0, 8) gives 36 + 64 = 100 and still counts as in range.
		if ((localPlayer.GetPosition() - this.pos).sqrMagnitude <= this.maxDist * this.maxDist)
		{
			localPlayer.HandleHordeEvent(this._event);
		}
	}


	public override int GetEstimatedPackageSize()
	{
		return 21;
	}


	private AIDirector.HordeEvent _event;


	private Vector3 pos;


	private float maxDist;
}
