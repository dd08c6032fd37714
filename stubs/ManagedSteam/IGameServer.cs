// Stand-in for ManagedSteam: a game server registered with Steam.
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	/// <summary>
	/// A Steam game server's setup, listing values, anonymous sign-on and heartbeat calls.
	/// </summary>
	public interface IGameServer
	{
		bool InitGameServer(uint _ip, ushort _gamePort, ushort _queryPort, uint _flags, AppID _appId, string _version);

		void SetDedicatedServer(bool _dedicated);

		void SetModDir(string _dir);

		void SetProduct(string _product);

		void SetGameTags(string _tags);

		void SetMapName(string _name);

		void SetMaxPlayerCount(int _count);

		void SetPasswordProtected(bool _protected);

		void SetRegion(string _region);

		void SetServerName(string _name);

		void SetKeyValue(string _key, string _value);

		void ClearAllKeyValues();

		void LogOnAnonymous();

		void LogOff();

		bool LoggedOn();

		void EnableHeartbeats(bool _active);

		SteamID GetSteamID();

		uint GetPublicIP();
	}
}
