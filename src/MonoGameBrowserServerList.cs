/*
 * Drives a paged, sortable, searchable server browser built from pre-made row objects under
 * ServerListTransform. OnEnable sets up the sources: a master connection for the All list, and a
 * FavoriteServers connection for both list types. Update fetches the list for listType whenever
 * the held list is empty, then redraws every frame. Each redraw filters by searchText, sorts by
 * SortColumn and direction, and fills one page of rows, marking favorites by matching IP and port.
 * Row selections come back through SetRemoteGameServerInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonoGameBrowserServerList : MonoBehaviour
{
    public delegate GameServerInfo DelegateGetRemoteGameServerInfo();

    public delegate void DelegateSetRemoteGameServerInfo(GameServerInfo _remoteGameServerInfo);

    public enum ServerListType
    {
        All,
        Favorites
    }

    /// <summary>
    /// Keys offered by the column headers; Nothing has no branch in SortList, so choosing it sorts
    /// by the default GameName key.
    /// </summary>
    public enum ServerRowColumns
    {
        IsDedicated,

        IsFavorite,
        IsPasswordProtected,
        GameName,
        GameHost,
        LevelName,
        GameType,
        GameMode,
        CurrentPlayers,
        MaxPlayers,
        CountryCode,
        Version,
        Nothing
    }

    public ServerListType listType;

    public GameObject ServerRowPrefab;
    public Transform ServerListTransform;

    public UILabel PageUiLabel;
    public UILabel TotalServers;
    
    public GameServerInfo RemoteGameServerInfo;

    /// <summary>
    /// Also the count of row children each redraw reads, so ServerListTransform needs at least this
    /// many children.
    /// </summary>
    public int maxRowsPerPage = 100;

    private MasterServerConnection master;
    private FavoriteServers favoritesMaster;

    private List<GameServerInfo> gameServerList = new List<GameServerInfo>();

    private NGUIServerGrid serverGrid;

    /// <summary>
    /// Seconds the refresh button stays disabled after a refresh of the All list.
    /// </summary>
    private float disableRefreshButtonTimer = 3.0f;

    private int totalPageCount;
    private int currentPage;

    /// <summary>
    /// Starts at the first enum value, IsDedicated, so choosing that column first flips the
    /// direction at once.
    /// </summary>
    private ServerRowColumns currentlySortedColumn;
    private bool descending;

    /// <summary>
    /// Last text passed to PopulateServerListView; the parameterless overload redraws with it.
    /// </summary>
    private string searchText = string.Empty;

    private ServerRowColumns sortColumn = ServerRowColumns.GameHost;

    private Transform button;

    public int TotalPageCount
    {
        get { return totalPageCount; }
    }

    public int CurrentPage
    {
        get { return currentPage; }
        // Redraws at once; the value is not clamped, so a page past the end shows only hidden
        // rows.
        set
        {
            currentPage = value;

            SortList(gameServerList);
            PopulateServerListView();
        }
    }

    public ServerRowColumns SortColumn
    {
        get { return sortColumn; }
        // Choosing the column already sorted flips direction, while another column keeps it: from
        // the start, GameHost twice gives descending on the second pick, and then Version stays
        // descending.
        set
        {
            sortColumn = value;

            if (currentlySortedColumn == sortColumn)
            {
                descending = !descending;
            }

            currentlySortedColumn = sortColumn;
            // Sorting returns to the first page.
            currentPage = 0;
            PopulateServerListView();
        }
    }

    #region Behaviour

    protected void OnEnable()
    {
        currentPage = 0;

        serverGrid = ServerListTransform.gameObject.GetComponent<NGUIServerGrid>();


        // For the Favorites list no master is created, and OnDisable checks for that null.
        if (listType == ServerListType.All)
            master = new SteamMasterServer();

        favoritesMaster = new FavoriteServers();
        favoritesMaster.Connect(this);

        TotalServers.text = string.Format("Servers Total: {0}", gameServerList.Count);

        // Integer division, then plus one: 150 servers at 100 per page gives 150/100 = 1, so 2
        // pages.
        totalPageCount = (int) Mathf.Ceil(gameServerList.Count / maxRowsPerPage) + 1;
        if (totalPageCount == 0)
            totalPageCount = 1;

        PageUiLabel.text = string.Format("Page\n{0}/{1}", currentPage + 1, totalPageCount);

        // Found by object names; RefreshButtonDisable and RefreshButtonEnable depend on this
        // reference.
        button = GameObject.Find("wdwConnectToServer").transform.FindChild("btnRefresh");
    }

    protected void OnDisable()
    {
        if (master != null)
        {
            master.Disconnect();
        }
    }

    /// <summary>
    /// After RefreshServerList clears the list, the next frame's Count check reloads it from the
    /// source.
    /// </summary>
    protected void Update()
    {
        if (gameServerList.Count == 0)
        {
            GetServerList();
        }

        PopulateServerListView();

        
    }

    /// <summary>
    /// Returns a new ordered list and leaves the argument unchanged; the key is chosen from
    /// sortColumn and compared as text.
    /// </summary>
    protected List<GameServerInfo> SortList( List<GameServerInfo> gameServerList )
    {
        List<GameServerInfo> sortedList = new List<GameServerInfo>();

        Func<GameServerInfo, string> strKeySelector = ( o => o.GetValue( GameInfoString.GameName ) );
        Func<GameServerInfo, int> intKeySelector = ( o => o.GetValue( GameInfoInt.Port ) );

        var sortingStringValues = true;
        if ( sortColumn == ServerRowColumns.GameName )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.GameName ) );
        }
        else if ( sortColumn == ServerRowColumns.CurrentPlayers )
        {
            strKeySelector = ( o =>
            {
                // Zero-pads to two digits so text order matches numeric order for 0 to 99: 5
                // becomes 05 and sorts before 12.
                return o.GetValue( GameInfoInt.CurrentPlayers ) < 10 ?
                "0" + o.GetValue( GameInfoInt.CurrentPlayers ).ToString() :
                o.GetValue( GameInfoInt.CurrentPlayers ).ToString();
            } );
        }
        else if ( sortColumn == ServerRowColumns.GameMode )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.GameMode ) );
        }
        else if ( sortColumn == ServerRowColumns.GameType )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.GameType ) );
        }
        else if ( sortColumn == ServerRowColumns.IsDedicated )
        {
            // Booleans map to 00 and 01, so in ascending order false comes before true.
            strKeySelector = ( o => o.GetValue( GameInfoBool.IsDedicated ) ? "01" : "00" );
        }
        else if ( sortColumn == ServerRowColumns.IsPasswordProtected )
        {
            strKeySelector = ( o => o.GetValue( GameInfoBool.IsPasswordProtected ) ? "01" : "00" );
        }
        else if ( sortColumn == ServerRowColumns.LevelName )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.LevelName ) );
        }
        else if ( sortColumn == ServerRowColumns.MaxPlayers )
        {
            strKeySelector = ( o =>
            {
                return o.GetValue( GameInfoInt.MaxPlayers ) < 10 ?
                "0" + o.GetValue( GameInfoInt.MaxPlayers ).ToString() :
                o.GetValue( GameInfoInt.MaxPlayers ).ToString();
            } );
        }
        else if ( sortColumn == ServerRowColumns.CountryCode )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.CountryCode ) );
        }
        else if ( sortColumn == ServerRowColumns.GameHost )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.GameHost ) );
        }
        else if ( sortColumn == ServerRowColumns.IsFavorite )
        {
            strKeySelector = ( o => o.GetValue( GameInfoBool.IsFavorite ) ? "01" : "00" );
        }
        else if ( sortColumn == ServerRowColumns.Version )
        {
            strKeySelector = ( o => o.GetValue( GameInfoString.Version ) );
        }

        if ( !sortingStringValues )
        {
            if ( descending )
                sortedList = gameServerList.OrderByDescending( intKeySelector ).ToList();
            else
        sortedList = gameServerList.OrderBy( intKeySelector ).ToList();
        }
        else
        {
            // LINQ ordering is stable, so servers with equal keys keep their order from the
            // filtered list.
            if ( descending )
                sortedList = gameServerList.OrderByDescending( strKeySelector ).ToList();
            else
                sortedList = gameServerList.OrderBy( strKeySelector ).ToList();
        }

        return sortedList;
    }

    /// <summary>
    /// Greys out and disables the refresh button's collider for disableRefreshButtonTimer seconds,
    /// then restores it.
    /// </summary>
    protected IEnumerator RefreshButtonUpdate()
    {
        RefreshButtonDisable();
        yield return ( new WaitForSeconds( disableRefreshButtonTimer ) );
        RefreshButtonEnable();
    }

    public void RefreshButtonDisable()
    {
        button.gameObject.GetComponent<BoxCollider>().enabled = false;
        button.FindChild("Background").GetComponent<UISprite>().color = Color.grey;
    }

    public void RefreshButtonEnable()
    {
        button.gameObject.GetComponent<BoxCollider>().enabled = true;
        button.FindChild("Background").GetComponent<UISprite>().color = Color.white;
    }

    /// <summary>
    /// Resets the page and search text; emptying the list makes Update fetch a fresh one on the
    /// next frame.
    /// </summary>
    public void RefreshServerList()
    {
        currentPage = 0;
        searchText = string.Empty;

        if ( listType == ServerListType.All )
        {
            StartCoroutine( RefreshButtonUpdate() );

            if ( gameServerList.Count > 0 )
            {
                gameServerList.Clear();
            }
        }
        else if ( listType == ServerListType.Favorites )
        {
            // The favorites source is reconnected around the clear so its list is reloaded.
            favoritesMaster.Disconnect();

            if ( gameServerList.Count > 0 )
            {
                gameServerList.Clear();
            }

            favoritesMaster.Connect( this );
        }
    }

    public void FilterGameServers( string searchText )
    {
        PopulateServerListView( searchText );
    }

    /// <summary>
    /// Keeps servers whose name or host contains the text; string.Contains is case-sensitive.
    /// </summary>
    public List<GameServerInfo> Filtering( string searchText )
    {
        return gameServerList.Where( server => server.GetValue( GameInfoString.GameName ).Contains( searchText ) || server.GetValue( GameInfoString.GameHost ).Contains( searchText ) ).ToList();
    }

    public void RemoveFavorite( GameServerInfo gameInfo )
    {
        // Favorites are identified by IP and port together, and every matching entry is removed.
        List<GameServerInfo> list = favoritesMaster.GetGameServerList().Where( server => ( server.GetValue( GameInfoString.IP ) == gameInfo.GetValue( GameInfoString.IP ) & server.GetValue( GameInfoInt.Port ) == gameInfo.GetValue( GameInfoInt.Port ) ) ).ToList();

        foreach ( var item in list )
        {
            favoritesMaster.RemoveGame( item );
        }

    }

    /// <summary>
    /// Flags the passed info as favorite even when it is already saved, but registers it only when
    /// no favorite has the same IP and port.
    /// </summary>
    public void SaveServerAsFavorite( GameServerInfo gameInfo )
    {
        gameInfo.SetValue( GameInfoBool.IsFavorite, true );

        List<GameServerInfo> list = favoritesMaster.GetGameServerList().Where( server => ( server.GetValue( GameInfoString.IP ) == gameInfo.GetValue( GameInfoString.IP ) & server.GetValue( GameInfoInt.Port ) == gameInfo.GetValue( GameInfoInt.Port ) ) ).ToList();

        if(list.Count == 0)
            StartCoroutine( favoritesMaster.RegisterGame( gameInfo ) );

    }

    public void PopulateServerListView()
    {
        PopulateServerListView(searchText);
    }

    public void PopulateServerListView(string searchText)
    {
        this.searchText = searchText;

        TotalServers.text = string.Format("Servers Total: {0}", gameServerList.Count);

        totalPageCount = (int) Mathf.Ceil(gameServerList.Count/maxRowsPerPage) + 1;

        PageUiLabel.text = string.Format("Page\n{0}/{1}", currentPage + 1, totalPageCount);

        // Hides the first 14 rows, so the grid needs at least 14 children; the page loop below
        // then handles hiding up to maxRowsPerPage rows.
        if ( gameServerList.Count == 0 )
        {
            for ( int i = 0; i < 14; i++ )
            {
                GameObject serverRow = ServerListTransform.GetChild( i ).gameObject;
                MonoGameBrowserServerRow serverView = serverRow.GetComponent<MonoGameBrowserServerRow>();
                serverView.HideGameInfo();
            }
        }

        List<GameServerInfo> processList = SortList( Filtering( searchText ) );

        int k = 0;
        // j walks the filtered, sorted list for this page while k indexes the row objects: page 1
        // at 100 per page reads entries 100 to 199 into rows 0 to 99.
        for ( int j = ( currentPage * maxRowsPerPage ); j < ( ( currentPage * maxRowsPerPage ) + maxRowsPerPage ); j++ )
        {
            if ( j < processList.Count )
            {
                var gameInfo = processList[ j ];

                var alreadyFavorite = favoritesMaster.GetGameServerList().Where( gI => gI.GetValue( GameInfoString.IP ) == gameInfo.GetValue( GameInfoString.IP ) && gI.GetValue( GameInfoInt.Port ) == gameInfo.GetValue( GameInfoInt.Port ) );
                // Every row in the Favorites list is flagged; in the All list only servers
                // matching a saved favorite's IP and port are.
                if ( alreadyFavorite.Count() > 0 || listType == ServerListType.Favorites )
                {
                    gameInfo.SetValue( GameInfoBool.IsFavorite, true );
                }
                else
                {
                    gameInfo.SetValue( GameInfoBool.IsFavorite, false );
                }

                var serverRow = ServerListTransform.GetChild( k ).gameObject;
                var serverView = serverRow.GetComponent<MonoGameBrowserServerRow>();

                // The row calls SetRemoteGameServerInfo back when its server is chosen.
                serverView.SetGameInfo( gameInfo, SetRemoteGameServerInfo );
            }
            else
            {
                var serverRow = ServerListTransform.GetChild( k ).gameObject;
                var serverView=  serverRow.GetComponent<MonoGameBrowserServerRow>();
                serverView.HideGameInfo();
            }

            k++;
        }

        // Rows were shown and hidden in place, so the grid re-lays them out.
        serverGrid.Reposition();
        serverGrid.repositionNow = true;
    }

    #endregion

    /// <summary>
    /// Records the choice both here and on the ConnectionManager singleton, where it is kept as the
    /// last game server.
    /// </summary>
    public void SetRemoteGameServerInfo( GameServerInfo _gsInfo )
    {
        RemoteGameServerInfo = _gsInfo;
        SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo = _gsInfo;
    }

    #region Private

    /// <summary>
    /// Picks the source by listType; the All branch uses the master created in OnEnable.
    /// </summary>
    protected void GetServerList()
    {
        if ( listType == ServerListType.All )
            gameServerList = master.GetGameServerList();
        else if ( listType == ServerListType.Favorites )
            gameServerList = favoritesMaster.GetGameServerList();

    }
    #endregion
}
