/// <summary>
/// Reuses the player data layout under its own package type. Process first saves the player's data
/// through the base class, then reports the client as disconnected.
/// </summary>
public class NetPackage_PlayerDisconnect : NetPackage_PlayerData
{

	public NetPackage_PlayerDisconnect()
	{
	}


	public NetPackage_PlayerDisconnect(int _clientId, EntityPlayer _player) : base(_clientId, _player)
	{
	}


	public override PackageType GetPackageType()
	{
		return PackageType.PlayerDisconnect;
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		base.Process(_world, _netConnectionCallback);
		_netConnectionCallback.PlayerDisconnected(this.clientId);
	}
}
