/*
 * Builds the game-server description that a master server advertises, and defines the connection
 * steps that subclasses implement. The constructor fills LocalGameInfo from GamePrefs and Network
 * state. Connect stores the MonoBehaviour that runs coroutines and, on a server, starts
 * PrepareGameData. That coroutine starts the country lookup, waits three seconds, then passes
 * LocalGameInfo to the subclass's RegisterGame, so the registered country code is whatever arrived
 * by then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
/// <summary>
/// Subclasses supply the transport: player count updates, disconnecting, registering a game and
/// returning the server list.
/// </summary>
public abstract class MasterServerConnection
{
    /// <summary>
    /// Set by Connect, and every coroutine here is started on it, so PrepareGameData and
    /// SetCountryCode need Connect to have run first.
    /// </summary>
    protected MonoBehaviour mono;

    public GameServerInfo LocalGameInfo
    {
        get { return localGameServerInfo; }
        set { localGameServerInfo = value; }
    }

    private GameServerInfo localGameServerInfo;

    #region Behaviour

    public MasterServerConnection()
    {
        LocalGameInfo = new GameServerInfo();
        // Only a non-empty pref overwrites Network.incomingPassword; an empty one leaves any
        // existing value, which the IsPasswordProtected step below still reads.
        if ( GamePrefs.GetString( EnumGamePrefs.ServerPassword ).Length > 0 )
        {
            Network.incomingPassword = GamePrefs.GetString( EnumGamePrefs.ServerPassword );
        }

        LocalGameInfo.SetValue( GameInfoString.GameType, "7DTD" );
        // Every occurrence of the text GameMode is removed from the pref value, so a value like
        // GameModeX is published as X.
        LocalGameInfo.SetValue( GameInfoString.GameMode, GamePrefs.GetString( EnumGamePrefs.GameMode ).Replace( "GameMode", string.Empty ) );
        LocalGameInfo.SetValue( GameInfoString.GameName, GamePrefs.GetString( EnumGamePrefs.GameName ) );
        LocalGameInfo.SetValue( GameInfoString.IP, GamePrefs.GetString( EnumGamePrefs.ServerIP ) );
        LocalGameInfo.SetValue( GameInfoBool.IsDedicated, GamePrefs.GetBool( EnumGamePrefs.DedicatedServer ) );
        LocalGameInfo.SetValue( GameInfoString.GUID, Network.player.guid );
        LocalGameInfo.SetValue( GameInfoBool.IsPasswordProtected, ( Network.incomingPassword.Length > 0 ) );
        LocalGameInfo.SetValue( GameInfoString.LevelName, GamePrefs.GetString( EnumGamePrefs.GameWorld ) );
        LocalGameInfo.SetValue( GameInfoInt.MaxPlayers, GamePrefs.GetInt( EnumGamePrefs.ServerMaxPlayerCount ) );
        // A dedicated server advertises its server name as host; a listen server advertises the
        // local player's name.
        LocalGameInfo.SetValue( GameInfoString.GameHost, ( GameManager.IsDedicatedServer ) ? GamePrefs.GetString( EnumGamePrefs.ServerName ) : GamePrefs.GetString( EnumGamePrefs.PlayerName ) );
        LocalGameInfo.SetValue( GameInfoInt.Port, GamePrefs.GetInt( EnumGamePrefs.ServerPort ) );
        // NAT is requested only when all three hold: no public address, NAT not disabled, and the
        // server is marked public.
        LocalGameInfo.SetValue( GameInfoBool.UseNAT, ( !Network.HavePublicAddress() && !GamePrefs.GetBool( EnumGamePrefs.DisableNAT ) && GamePrefs.GetBool( EnumGamePrefs.ServerIsPublic ) ) );
        LocalGameInfo.SetValue( GameInfoString.Version, "Alpha 9.0" );
        LocalGameInfo.SetValue( GameInfoInt.CurrentPlayers, 0 );
        // Kept unless client_DownloadDataCompleted receives a successful lookup result.
        LocalGameInfo.SetValue( GameInfoString.CountryCode, "XX" );
        LocalGameInfo.SetValue( GameInfoInt.GameDifficulty, GamePrefs.GetInt( EnumGamePrefs.GameDifficulty ) );
        LocalGameInfo.SetValue( GameInfoInt.DayNightLength, GamePrefs.GetInt( EnumGamePrefs.DayNightLength ) );
        LocalGameInfo.SetValue( GameInfoInt.ZombiesRun, GamePrefs.GetInt( EnumGamePrefs.ZombiesRun ) );
        LocalGameInfo.SetValue( GameInfoBool.FriendlyFire, GamePrefs.GetBool( EnumGamePrefs.FriendlyFire ) );
        LocalGameInfo.SetValue( GameInfoInt.EnemySpawnMode, GamePrefs.GetInt( EnumGamePrefs.EnemySpawnMode ) );
        LocalGameInfo.SetValue( GameInfoBool.ShowFriendPlayerOnMap, GamePrefs.GetBool( EnumGamePrefs.ShowFriendPlayerOnMap ) );
        LocalGameInfo.SetValue( GameInfoBool.BuildCreate, GamePrefs.GetBool( EnumGamePrefs.BuildCreate ) );
        LocalGameInfo.SetValue( GameInfoBool.VACEnabled, GamePrefs.GetBool( EnumGamePrefs.VACEnabled ) );
        LocalGameInfo.SetValue( GameInfoInt.DropOnDeath, GamePrefs.GetInt( EnumGamePrefs.DropOnDeath ) );
        LocalGameInfo.SetValue( GameInfoInt.DropOnQuit, GamePrefs.GetInt( EnumGamePrefs.DropOnQuit ) );
        LocalGameInfo.SetValue( GameInfoInt.EnemySenseMemory, GamePrefs.GetInt( EnumGamePrefs.EnemySenseMemory ) );
        LocalGameInfo.SetValue( GameInfoInt.PlayerDamageGiven, GamePrefs.GetInt( EnumGamePrefs.PlayerDamageGiven ) );
        LocalGameInfo.SetValue( GameInfoInt.PlayerDamageRecieved, GamePrefs.GetInt( EnumGamePrefs.PlayerDamageRecieved ) );
        LocalGameInfo.SetValue( GameInfoInt.DayCount, GamePrefs.GetInt( EnumGamePrefs.DayCount ) );
        LocalGameInfo.SetValue( GameInfoString.CompatibilityVersion, "Alpha 9.0" );
    }
    #endregion

    #region Network Connection Functions

    public abstract void SetPlayerCount( int count );

    /// <summary>
    /// Returns true in every case here; registration is only scheduled when this instance is the
    /// network server, and clients just keep the MonoBehaviour.
    /// </summary>
    public virtual bool Connect( MonoBehaviour _mono )
    {
        mono = _mono;
        if ( Network.isServer )
        {
            mono.StartCoroutine( PrepareGameData() );
        }
        return true;
    }

    public abstract void Disconnect();

    public abstract IEnumerator RegisterGame( GameServerInfo gameInfo );

    public abstract List<GameServerInfo> GetGameServerList();

    /// <summary>
    /// The lookup and the three-second wait run at the same time, so registration goes ahead
    /// whether or not the country code has arrived.
    /// </summary>
    protected IEnumerator PrepareGameData()
    {
        mono.StartCoroutine(SetCountryCode());

        yield return ( new WaitForSeconds( 3f ) );
        mono.StartCoroutine(RegisterGame(LocalGameInfo));
    }

    /// <summary>
    /// Gives the asynchronous download three seconds, then cancels it if it is still running and
    /// detaches the handler.
    /// </summary>
    protected IEnumerator SetCountryCode()
    {
        WebClient client = new WebClient();
        client.DownloadStringCompleted += client_DownloadDataCompleted;
        client.DownloadStringAsync( new Uri( "http://api.hostip.info/country.php" ) );

        yield return ( new WaitForSeconds( 3f ) );

        // A cancelled download reports Cancelled, which the handler ignores, so CountryCode keeps
        // its previous value.
        if ( client.IsBusy )
        {
            client.CancelAsync();
        }

        client.DownloadStringCompleted -= client_DownloadDataCompleted;
    }

    /// <summary>
    /// Writes the downloaded text into CountryCode only when there is no error, no cancellation and
    /// a non-null result.
    /// </summary>
    protected void client_DownloadDataCompleted( object sender, DownloadStringCompletedEventArgs e )
    {
        if ( e.Error == null && !e.Cancelled && e.Result != null )
        {
            LocalGameInfo.SetValue( GameInfoString.CountryCode, e.Result );
        }
    }
    #endregion
}
