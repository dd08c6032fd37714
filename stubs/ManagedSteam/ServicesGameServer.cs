// Stand-in for ManagedSteam: Steam's game-server services; without Steam sign-in they never start.
using System;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public class ServicesGameServer
	{
		public delegate void ExceptionDelegate(Exception _e);

		public event ExceptionDelegate ExceptionThrown;

		public static ServicesGameServer Instance
		{
			get { return null; }
		}

		public IGameServer GameServer
		{
			get { return null; }
		}

		public static ServicesGameServer Initialize(uint _ip, ushort _steamPort, ushort _gamePort, ushort _queryPort, ServerMode _mode, string _version)
		{
			return null;
		}
	}
}
