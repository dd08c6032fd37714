/*
 * Carries one tile entity's state over the network: Write sends its position, type code and body,
 * Read builds a fresh tile entity of that type from them, and Process copies that state into the
 * matching world object. The server also marks the chunk modified and relays the package to all
 * clients.
 */
using System.IO;
using UnityEngine;

public class TileEntityUpdatePackage : Package
{

	public TileEntityUpdatePackage()
	{
	}


	public TileEntityUpdatePackage(TileEntity _te)
	{
		this.te = _te;
		// The world position is taken once here so Write can send it without asking the tile
		// entity again.
		this.pos = this.te.ToWorldPos();
	}


	public override PackageType GetPackageType()
	{
		return PackageType.TileEntityUpdate;
	}


	public override void Read(BinaryReader _br)
	{
		this.pos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		TileEntityType tileEntityType = (TileEntityType)_br.ReadInt32();
		this.te = TileEntity.Instantiate(tileEntityType, null);
		if (this.te != null)
		{
			this.te.read(_br);
		}
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.pos.x);
		_writer.Write(this.pos.y);
		_writer.Write(this.pos.z);
		_writer.Write((int)this.te.GetTileEntityType());
		this.te.write(_writer);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		// An invalid entity id means the tile entity belongs to a block, so it is found by
		// position instead.
		TileEntity tileEntity = (this.te.entityId == Entity2.InvalidId) ? _world.GetTileEntity(this.pos) : _world.GetTileEntity(this.te.entityId);
		// The server can't tell who sent a package, so it takes no client's word for a lock's owner, users or password.
		if (tileEntity == null || (Network.isServer && tileEntity is ISecureTileEntity))
		{
			return;
		}
		// Serializing into memory and reading back updates the existing world object in place
		// rather than replacing it.
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		this.te.write(binaryWriter);
		memoryStream.Position = 0L;
		tileEntity.read(new BinaryReader(memoryStream));
		memoryStream.Close();
		// Listeners are notified only after the copied state is in place.
		tileEntity.NotifyListeners();
		if (Network.isServer)
		{
			tileEntity.SetChunkModified();
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClients(1, this);
		}
	}


	public override int GetEstimatedPackageSize()
	{
		return 40;
	}


	private Vector3i pos;


	private TileEntity te;
}
