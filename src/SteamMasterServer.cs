/*
 * Publishes the local game through Steam and collects servers for browsing. RegisterGame starts
 * the game server. Its coroutine SetConnInfo waits for log-on, records the Steam ID and public IP
 * in LocalGameInfo, and publishes that info as key/values. For non-dedicated hosts it then
 * requests a lobby, and the lobby callback stores lobbyID and copies the same info into lobby
 * data. UpdateGameInfo and Disconnect act only on whichever of lobbyID and serverID is valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using ManagedSteam;
using ManagedSteam.SteamTypes;
using ManagedSteam.CallbackStructures;

public class SteamMasterServer : MasterServerConnection
{
    private IMatchmaking steam_matchmaking;
    private List<GameServerInfo> gameservers = new List<GameServerInfo>();
    private SevenDaysServerList serverList = new SevenDaysServerList();
    private SteamID lobbyID;
    private SteamID serverID;
    private float serverLoginTimeOut = 20f;

    override public bool Connect(MonoBehaviour _mono)
    {
        // An existing service is reused. Otherwise it starts on all interfaces with ports derived
        // from the configured one (25000 gives 25002, 25000, 25001). It uses VAC-secure mode when
        // VACEnabled is set. A null result returns false without the base Connect.
        if (ServicesGameServer.Instance == null)
        {
            ServerMode mode;
            if (GamePrefs.GetBool(EnumGamePrefs.VACEnabled))
                mode = ServerMode.AuthenticationAndSecure;
            else
                mode = ServerMode.Authentication;
            if (ServicesGameServer.Initialize(SteamMasterServer.ToInt(IPAddress.Any.ToString()),
                (ushort)(LocalGameInfo.GetValue(GameInfoInt.Port) + 2),
                (ushort)(LocalGameInfo.GetValue(GameInfoInt.Port)),
                (ushort)(LocalGameInfo.GetValue(GameInfoInt.Port) + 1), mode, "Alpha 9.0") == null)
                return false;
        }
        ServicesGameServer.Instance.ExceptionThrown += new ManagedSteam.ServicesGameServer.ExceptionDelegate(OnExceptionThrown);
        return base.Connect(_mono);
    }

    private void OnExceptionThrown(Exception ex)
    {
        Log.Error(ex.Message);
        Log.Error(ex.StackTrace);
    }

    override public void Disconnect()
    {
        // Heartbeats stop before log-off. Each lobby is left only while its ID is valid, and the
        // ID is then reset, so a repeated Disconnect skips it.
        if (this.serverList != null) 
		{ 
		    this.serverList.Cleanup(); 
		    this.serverList.Dispose();
		}
        if (ServicesGameServer.Instance != null)
        {
            ServicesGameServer.Instance.GameServer.EnableHeartbeats(false);
            ServicesGameServer.Instance.GameServer.LogOff();
            ServicesGameServer.Instance.ExceptionThrown -= new ManagedSteam.ServicesGameServer.ExceptionDelegate(OnExceptionThrown);
            serverID = SteamID.Invalid;
        }
        if (Steam.Instance != null)
        {
            Steam.Instance.Matchmaking.LobbyCreatedResult -= new ResultEvent<LobbyCreated>(Matchmaking_LobbyCreatedResult);
            if (!lobbyID.Equals(SteamID.Invalid))
            {
                Steam.Instance.Matchmaking.LeaveLobby(lobbyID);
                lobbyID = SteamID.Invalid;
            }
            if (!SingletonMonoBehaviour<SteamInterface>.Instance.remoteLobbyID.Equals(SteamID.Invalid))
            {
                Steam.Instance.Matchmaking.LeaveLobby(SingletonMonoBehaviour<SteamInterface>.Instance.remoteLobbyID);
                SingletonMonoBehaviour<SteamInterface>.Instance.remoteLobbyID = SteamID.Invalid;
            }
        }
    }

    override public List<GameServerInfo> GetGameServerList()
    {
        // A refresh is requested only when nothing is collected and none is running. The live list
        // is returned, so it can be empty right after the request.
        if (GamePrefs.GetBool(EnumGamePrefs.DedicatedServer)) 
		    return new List<GameServerInfo>();

        if (this.serverList != null && this.gameservers != null && this.gameservers.Count == 0 && !this.serverList.isRefreshing)
            this.serverList.RefreshList();

        return this.gameservers;
    }

    override public IEnumerator RegisterGame(GameServerInfo gameInfo)
    {
        // UpdateGameInfo runs at once but acts only where lobbyID or serverID is already valid.
        // Those IDs are set later by SetConnInfo and the lobby callback.
        RegisterGameServer();
        UpdateGameInfo();
        yield break;
    }

    override public void SetPlayerCount(int count)
    {
        this.LocalGameInfo.SetValue(GameInfoInt.CurrentPlayers, count);
        this.UpdateGameInfo();
    }

    protected void RegisterLobby()
    {
        // The callback is subscribed on each call, and any held lobby is left first. The lobby is
        // public or private by ServerIsPublic and holds up to MaxPlayers members.
        Steam.Instance.Matchmaking.LobbyCreatedResult += new ResultEvent<LobbyCreated>(Matchmaking_LobbyCreatedResult);
        if (!lobbyID.Equals(SteamID.Invalid))
            Steam.Instance.Matchmaking.LeaveLobby(lobbyID);
        if (GamePrefs.GetBool(EnumGamePrefs.ServerIsPublic))
            Steam.Instance.Matchmaking.CreateLobby(LobbyType.Public, LocalGameInfo.GetValue(GameInfoInt.MaxPlayers));
        else
            Steam.Instance.Matchmaking.CreateLobby(LobbyType.Private, LocalGameInfo.GetValue(GameInfoInt.MaxPlayers));
    }

    public static void BroadcastDedicated(GameServerInfo gameInfo)
    {
        if (Steam.Instance != null && gameInfo != null)
        {
            // Convert.ToUInt64 and IPAddress.Parse (inside ToInt) throw on a malformed SteamID or
            // IP string.
            Steam.Instance.User.AdvertiseGame(new SteamID(Convert.ToUInt64(gameInfo.GetValue(GameInfoString.SteamID))), ToInt(gameInfo.GetValue(GameInfoString.IP)), (ushort)gameInfo.GetValue(GameInfoInt.Port));
        }
    }

    protected void RegisterGameServer()
    {
        IGameServer gameServerAPI = ServicesGameServer.Instance.GameServer;
        // If InitGameServer fails, nothing else runs and serverID is untouched. On success the
        // fields come from LocalGameInfo, the whole info string is also sent as game tags, and
        // heartbeats run only for public servers.
        if (gameServerAPI.InitGameServer(SteamMasterServer.ToInt(IPAddress.Any.ToString()), (ushort)LocalGameInfo.GetValue(GameInfoInt.Port), (ushort)(LocalGameInfo.GetValue(GameInfoInt.Port) + 1),
            0, new AppID(251570), "Alpha 9.0"))
        {
            gameServerAPI.SetDedicatedServer(GamePrefs.GetBool(EnumGamePrefs.DedicatedServer));
            gameServerAPI.SetModDir("7DTD");
            gameServerAPI.SetProduct("7 Days To Die");
            gameServerAPI.SetGameTags(LocalGameInfo.ToString());
            gameServerAPI.SetMapName(LocalGameInfo.GetValue(GameInfoString.LevelName));
            gameServerAPI.SetMaxPlayerCount(LocalGameInfo.GetValue(GameInfoInt.MaxPlayers));
            gameServerAPI.SetPasswordProtected(LocalGameInfo.GetValue(GameInfoBool.IsPasswordProtected));
            gameServerAPI.SetRegion(LocalGameInfo.GetValue(GameInfoString.CountryCode));
            gameServerAPI.SetServerName(LocalGameInfo.GetValue(GameInfoString.GameName));
            gameServerAPI.SetKeyValue("gamedir", "7DTD");
            gameServerAPI.LogOnAnonymous();
            if (GamePrefs.GetBool(EnumGamePrefs.ServerIsPublic))
                gameServerAPI.EnableHeartbeats(true);
            mono.StartCoroutine(this.SetConnInfo());
        }
    }

    //this exists to give the server time to get connection information
    public IEnumerator SetConnInfo()
    {
        // Polls once per frame until log-on or until the 20-second budget runs out. After a
        // timeout the ID and IP are still read.
        while (!ServicesGameServer.Instance.GameServer.LoggedOn() && this.serverLoginTimeOut > 0f)
        {
            serverLoginTimeOut -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        serverID = ServicesGameServer.Instance.GameServer.GetSteamID();
        this.LocalGameInfo.SetValue(GameInfoString.SteamID, ServicesGameServer.Instance.GameServer.GetSteamID().AsUInt64.ToString());
        // ToAddr turns the packed public IP into dotted form, which ToInt can pack again for
        // BroadcastDedicated and the lobby callback.
        this.LocalGameInfo.SetValue(GameInfoString.IP, SteamMasterServer.ToAddr(ServicesGameServer.Instance.GameServer.GetPublicIP()));
        SetGameServerInfo(serverID);
        if (Steam.Instance != null && !GamePrefs.GetBool(EnumGamePrefs.DedicatedServer))
            RegisterLobby();
    }

    public void UpdateGameInfo()
    {
        if (Steam.Instance != null && !lobbyID.Equals(SteamID.Invalid) && !GamePrefs.GetBool(EnumGamePrefs.DedicatedServer))
        {
            Steam.Instance.Matchmaking.DeleteLobbyData(lobbyID, "gameInfo");
            Steam.Instance.Matchmaking.SetLobbyData(lobbyID, "gameinfo", this.LocalGameInfo.ToString());
            SetLobbyInfo(lobbyID);
        }
        if (ServicesGameServer.Instance != null && !serverID.Equals(SteamID.Invalid))
        {
            // Clearing first leaves only the current "gameinfo" and per-field keys on the server.
            ServicesGameServer.Instance.GameServer.ClearAllKeyValues();
            ServicesGameServer.Instance.GameServer.SetKeyValue("gameinfo", this.LocalGameInfo.ToString());
            SetGameServerInfo(ServicesGameServer.Instance.GameServer.GetSteamID());
        }
    }

    protected void Matchmaking_LobbyCreatedResult(LobbyCreated value, bool ioFailure)
    {
        // On failure lobbyID keeps its old value. A host without a server SteamID is identified by
        // the lobby ID instead. The lobby is tied to the server address only for a dedicated host
        // with a valid serverID.
        if (value.Result == ManagedSteam.SteamTypes.Result.OK)
        {
            lobbyID = value.SteamIDLobby;
            if (this.LocalGameInfo.GetValue(GameInfoString.SteamID) == string.Empty)
                this.LocalGameInfo.SetValue(GameInfoString.SteamID, lobbyID.AsUInt64.ToString());
            Steam.Instance.Matchmaking.SetLobbyData(value.SteamIDLobby, "gameinfo", this.LocalGameInfo.ToString());
            if (this.LocalGameInfo.GetValue(GameInfoBool.IsDedicated) && !serverID.Equals(SteamID.Invalid))
                Steam.Instance.Matchmaking.SetLobbyGameServer(lobbyID, ToInt(LocalGameInfo.GetValue(GameInfoString.IP)), (ushort)LocalGameInfo.GetValue(GameInfoInt.Port), serverID);
            SetLobbyInfo(lobbyID);
        }
    }

    protected void SetLobbyInfo(SteamID lobbyID)
    {
        // Each field of each GameInfo enum is stored under its enum name, and the old value is
        // deleted first. The name is parsed back to read the value. Numbers and bools go through
        // ToString, so bools read "True" or "False".
        foreach (string key in Enum.GetNames(typeof(GameInfoString)))
        {
            Steam.Instance.Matchmaking.DeleteLobbyData(lobbyID, key);
            Steam.Instance.Matchmaking.SetLobbyData(lobbyID, key, this.LocalGameInfo.GetValue((GameInfoString)Enum.Parse(typeof(GameInfoString), key)));
        }
        foreach (string key in Enum.GetNames(typeof(GameInfoInt)))
        {
            Steam.Instance.Matchmaking.DeleteLobbyData(lobbyID, key);
            Steam.Instance.Matchmaking.SetLobbyData(lobbyID, key, this.LocalGameInfo.GetValue((GameInfoInt)Enum.Parse(typeof(GameInfoInt), key)).ToString());
        }
        foreach (string key in Enum.GetNames(typeof(GameInfoBool)))
        {
            Steam.Instance.Matchmaking.DeleteLobbyData(lobbyID, key);
            Steam.Instance.Matchmaking.SetLobbyData(lobbyID, key, this.LocalGameInfo.GetValue((GameInfoBool)Enum.Parse(typeof(GameInfoBool), key)).ToString());
        }
    }

    protected void SetGameServerInfo(SteamID serverID)
    {
        foreach (string key in Enum.GetNames(typeof(GameInfoString)))
        {
            ServicesGameServer.Instance.GameServer.SetKeyValue(key, this.LocalGameInfo.GetValue((GameInfoString)Enum.Parse(typeof(GameInfoString), key)));
        }
        foreach (string key in Enum.GetNames(typeof(GameInfoInt)))
        {
            ServicesGameServer.Instance.GameServer.SetKeyValue(key, this.LocalGameInfo.GetValue((GameInfoInt)Enum.Parse(typeof(GameInfoInt), key)).ToString());
        }
        foreach (string key in Enum.GetNames(typeof(GameInfoBool)))
        {
            ServicesGameServer.Instance.GameServer.SetKeyValue(key, this.LocalGameInfo.GetValue((GameInfoBool)Enum.Parse(typeof(GameInfoBool), key)).ToString());
        }
    }

    public static uint ToInt(string addr)
    {
        return (uint)System.Net.IPAddress.HostToNetworkOrder(
            System.BitConverter.ToInt32(IPAddress.Parse(addr).GetAddressBytes(), 0));
    }

    public static string ToAddr(uint address)
    {
        string[] addr = new IPAddress(address).ToString().Split('.');
        string ip = addr[3] + "." + addr[2] + "." + addr[1] + "." + addr[0];
        return ip;
    }

    public void AddGameServer(GameServerInfo gameInfo)
    {
        // An entry that is equal by Equals is removed before appending, so a re-reported server
        // moves to the end instead of appearing twice.
        if (this.gameservers != null && this.gameservers.Contains(gameInfo))
            this.gameservers.Remove(gameInfo);
        if (this.gameservers != null)
            this.gameservers.Add(gameInfo);
    }

    public static IEnumerator SetUpNAT()
    {
        WWW request = new WWW(BlockConstants.FacilitatorUrl);
        while (!request.isDone)
            yield return new WaitForEndOfFrame();

        string[] facilitatorIP = request.text.Split(':');
        // The reply must be exactly "host:port". Other shapes are logged and leave the NAT
        // settings unchanged. A non-numeric port makes Convert.ToInt32 throw, which ends the
        // coroutine before Dispose.
        if (facilitatorIP.Length == 2)
        {
            Network.natFacilitatorIP = facilitatorIP[0];
            Network.natFacilitatorPort = Convert.ToInt32(facilitatorIP[1]);
        }
        else
        {
            Log.Error("Could not retrieve NAT Server!");
        }
        request.Dispose();
    }
}
