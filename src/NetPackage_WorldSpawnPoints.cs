/*
 * Sends a spawn point list, serialized by SpawnPointList itself, and installs it through
 * SetPlayerSpawnPointList once a world exists. Read always builds a fresh list.
 */
using System.IO;

public class NetPackage_WorldSpawnPoints : Package
{

	public NetPackage_WorldSpawnPoints()
	{
	}


	public NetPackage_WorldSpawnPoints(SpawnPointList _spawnPoints)
	{
		this.spawnPoints = _spawnPoints;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.WorldSpawnPoints;
	}


	public override void Read(BinaryReader _reader)
	{
		this.spawnPoints = new SpawnPointList();
		this.spawnPoints.Read(_reader);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		this.spawnPoints.Write(_writer);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		_netConnectionCallback.SetPlayerSpawnPointList(this.spawnPoints);
	}


	public override int GetEstimatedPackageSize()
	{
		// Estimates 20 bytes per spawn point, so 5 points give 100, and 0 when no list is set.
		return (this.spawnPoints != null) ? (this.spawnPoints.Count * 20) : 0;
	}


	protected SpawnPointList spawnPoints;
}
