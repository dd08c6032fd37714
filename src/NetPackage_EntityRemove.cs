/*
 * Network message carrying one entity id; Process asks the receiving world to remove that entity,
 * doing nothing when there is no world.
 */
using UnityEngine;
using System.IO;
public class NetPackage_EntityRemove : Package
{

	public int entityId;
	
	public NetPackage_EntityRemove()
	{
	}
	
	public NetPackage_EntityRemove(int _entityId)
	{
		entityId = _entityId;
	}
	
	public override PackageType GetPackageType()
	{
		return PackageType.EntityRemove;
	}
	
	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
	}
	
	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
	}
    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null) return;
        _world.RemoveEntity(entityId);
    }
	
	/// <summary>
	/// Counts only the four-byte id, not anything base.Write adds.
	/// </summary>
	public override int GetEstimatedPackageSize()
	{
		return 4;
	}
	
}
