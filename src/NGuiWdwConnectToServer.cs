/*
 * Drives the connect-to-server window: a direct IP and port entry with an optional password popup,
 * plus a paged master or favorites server browser. Awake registers this object as the click
 * delegate of every button it finds. NGuiButtonOnClick then dispatches on which transform was
 * clicked. OnOpen fills the address fields, and OnClose saves the port. While the window is open,
 * OnGamePrefChanged keeps ConnectionManager's LastGameServerInfo in step with the typed address.
 * Start connects at once, or shows the password popup first when the target is marked password
 * protected. Submit then connects with the entered password.
 */
using System;
using UnityEngine;


public class NGuiWdwConnectToServer : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
	
	private GUIWindowManager windowManager;

	
	private Transform btnStart;

	
	private Transform btnBack;

	
	private Transform btnListSwap;

	
	private Transform btnRefresh;

	
	private Transform btnAddFavorite;

	
	private Transform btnNextPage;

	
	private Transform btnPreviousPage;

	
	private Transform btnFirstPage;

	
	private Transform btnLastPage;

	
	private UILabel lblListSwap;

	
	private UILabel lblListHeader;

	
	private Transform pnlMasterServerList;

	
	private Transform pnlFavoriteServerList;

	
	private UIInput edtServerIP;

	
	private UIInput edtServerPort;

	
	private UIInput edtServerPassword;

	
	private UIInput edtFindGame;

	
	private Transform btnSearch;

	
	private Transform directPlayWindow;

	
	private Transform btnPassSubmit;

	
	private Transform btnPassCancel;

	
	private Transform windowHeaderNormal;

	
	private Transform windowHeaderInvalPass;

	
	public Transform mainLogo;

	
	/// <summary>
	/// Whichever of the two list panels is visible; it is reassigned at the top of every click.
	/// </summary>
	private MonoGameBrowserServerList currentServerList;

	
	protected void Awake()
	{
		// Buttons found with Find must be direct children of the window. Password popup parts are
		// looked up with FindInChilds because they sit deeper.
		windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		mainLogo = GameObject.Find("UI Root (3D)/BackgroundImage/MainLogo").transform;
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);
		directPlayWindow = window.Find("pupPasswordWindow");
		btnPassSubmit = window.FindInChilds("btnPassSubmit");
		// Each button that exists routes its clicks to NGuiButtonOnClick here; a missing button is
		// simply skipped.
		if (btnPassSubmit)
		{
			btnPassSubmit.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnPassCancel = window.FindInChilds("btnPassCancel");
		if (btnPassCancel)
		{
			btnPassCancel.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnStart = window.Find("btnStart");
		if (btnStart)
		{
			btnStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnBack = window.Find("btnBack");
		if (btnBack)
		{
			btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnListSwap = window.Find("btnListSwap");
		if (btnListSwap)
		{
			btnListSwap.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			lblListSwap = btnListSwap.FindChild("Label").GetComponent<UILabel>();
		}
		btnRefresh = window.Find("btnRefresh");
		if (btnRefresh)
		{
			btnRefresh.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnPreviousPage = window.Find("btnPreviousPage");
		if (btnPreviousPage)
		{
			btnPreviousPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnNextPage = window.Find("btnNextPage");
		if (btnNextPage)
		{
			btnNextPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnFirstPage = window.Find("btnFirstPage");
		if (btnFirstPage)
		{
			btnFirstPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnLastPage = window.Find("btnLastPage");
		if (btnLastPage)
		{
			btnLastPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnAddFavorite = window.Find("btnAddFavorite");
		if (btnAddFavorite)
		{
			btnAddFavorite.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		btnSearch = window.Find("btnSearch");
		if (btnSearch)
		{
			btnSearch.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		lblListHeader = window.Find("lblListName").GetComponent<UILabel>();
		pnlMasterServerList = window.Find("pnlMasterServerList");
		pnlFavoriteServerList = window.Find("pnlFavoriteServerList");
		edtServerIP = window.Find("edtServerIP").GetComponent<UIInput>();
		edtServerPort = window.Find("edtServerPort").GetComponent<UIInput>();
		edtServerPassword = window.FindInChilds("edtServerPassword").GetComponent<UIInput>();
		edtFindGame = window.Find("edtFindGame").GetComponent<UIInput>();
		windowHeaderNormal = window.FindInChilds("HeaderNormal");
		windowHeaderInvalPass = window.FindInChilds("HeaderInvPass");
	}

	
	/// <summary>
	/// The change listener added here is removed again in OnClose, so pref updates only reach this
	/// window while it is open.
	/// </summary>
	protected void OnOpen()
	{
		mainLogo.gameObject.SetActive(false);
		GamePrefs.AddChangeListener(this);
		// A previously chosen server takes precedence over the saved prefs when filling the
		// fields.
		if (ConnectionManager.Instance.LastGameServerInfo == null)
		{
			edtServerIP.value = GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP);
			edtServerPort.value = GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort).ToString();
		}
		else
		{
			edtServerIP.value = ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoString.IP);
			edtServerPort.value = ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoInt.Port).ToString();
		}	
		// Start is shown only when the IP field has text.
		ResetStartButtonState();
	}

	
	protected void OnClose()
	{
		mainLogo.gameObject.SetActive(true);
		GamePrefs.RemoveChangeListener(this);
		int num = 0;
		// A port that does not parse is not saved, so the stored pref keeps its old value.
		if (int.TryParse(edtServerPort.value, out num))
		{
			GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, num);
		}	
	}

	
	public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
	{
		// An unparsable port leaves num at 0.
		int num = 0;
		int.TryParse(edtServerPort.value, out num);
		// With no usable server info, a fresh one is built from the fields, with no password and
		// no NAT.
		if (ConnectionManager.Instance.LastGameServerInfo == null || ConnectionManager.Instance.LastGameServerInfo.ToString().Length == 0)
		{
			ResetStartButtonState();
			ConnectionManager.Instance.LastGameServerInfo = new GameServerInfo();
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoBool.IsPasswordProtected, false);
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoBool.UseNAT, false);
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoString.IP, edtServerIP.value);
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoInt.Port, num);
		}
		// A different IP replaces the whole info, so the password flag, NAT flag and port from the
		// old server are dropped; the port is not set on the new info.
		if (_gamePrefEnum == EnumGamePrefs.ConnectToServerIP && edtServerIP.value != ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoString.IP))
		{
			ResetStartButtonState();
			ConnectionManager.Instance.LastGameServerInfo = new GameServerInfo();
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoBool.IsPasswordProtected, false);
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoBool.UseNAT, false);
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoString.IP, edtServerIP.value);
		}
		else if (_gamePrefEnum == EnumGamePrefs.ConnectToServerPort && edtServerPort.value != ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoInt.Port).ToString())
		{
			ResetStartButtonState();
			ConnectionManager.Instance.LastGameServerInfo.SetValue(GameInfoInt.Port, num);
		}
	}
	
	/// <summary>
	/// Start stays hidden while the IP field is empty.
	/// </summary>
	private void ResetStartButtonState()
	{
		bool flag = true;
		flag &= (edtServerIP.text.Length > 0);
		btnStart.gameObject.SetActive(flag);
	}
	
	public void ShowPasswordWindow(bool badPassword)
	{
		// The header tells the user whether this is a first prompt or a retry after a rejected
		// password.
		if (badPassword)
		{
			windowHeaderNormal.gameObject.SetActive(false);
			windowHeaderInvalPass.gameObject.SetActive(true);
		}
		else
		{
			windowHeaderNormal.gameObject.SetActive(true);
			windowHeaderInvalPass.gameObject.SetActive(false);
		}
		directPlayWindow.gameObject.SetActive(true);
		// Focuses the password input so the user can type right away.
		edtServerPassword.isSelected = true;
	}
	
	protected void connectToServer(string password)
	{
		// The window closes before the connection starts.
		windowManager.Close(EnumNGUIWindow.ConnectToServer.ToString());
		// NAT servers are reached with the whole server info; other servers are reached by plain
		// IP and port.
		if (ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoBool.UseNAT))
		{
			ConnectionManager.Instance.Connect(ConnectionManager.Instance.LastGameServerInfo, password);
			return;
		}
		ConnectionManager.Instance.Connect(ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoString.IP), ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoInt.Port), password);
	}
	
	public void NGuiButtonOnClick(Transform _t)
	{
		// When the swap label reads "Favorites", the master list is the one showing; this picks
		// the visible list for the paging, refresh, favorite and search buttons below.
		if (lblListSwap.text == "Favorites")
		{
			currentServerList = pnlMasterServerList.gameObject.GetComponent<MonoGameBrowserServerList>();
		}
		else
		{
			currentServerList = pnlFavoriteServerList.gameObject.GetComponent<MonoGameBrowserServerList>();
		}
		// Clicks on a hidden Start button are ignored.
		if (btnStart.gameObject.activeSelf && _t == btnStart)
		{
			GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, edtServerIP.value);
			// A port that is empty or not numeric leaves the saved port as it was, as in OnClose.
			int port;
			if (int.TryParse(edtServerPort.value, out port))
			{
				GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, port);
			}
			// A protected server waits for the password popup: a cached password is prefilled, and
			// the connection is made from the Submit branch instead.
			if (ConnectionManager.Instance.LastGameServerInfo != null && ConnectionManager.Instance.LastGameServerInfo.GetValue(GameInfoBool.IsPasswordProtected))
			{
				if(ConnectionManager.Instance.LastGameServerInfo.IsPasswordCached())
				{
					edtServerPassword.value = ConnectionManager.Instance.LastGameServerInfo.GetPassword();
				}
				ShowPasswordWindow(false);
				return;
			}
			connectToServer(string.Empty);
			return;
		}
		else if (_t == btnPassSubmit)
		{
			if (ConnectionManager.Instance.LastGameServerInfo != null)
			{
				// The password is stored on the server info before the connection starts.
				ConnectionManager.Instance.LastGameServerInfo.SavePassword(edtServerPassword.value);
			}
			directPlayWindow.gameObject.SetActive(false);
			connectToServer(edtServerPassword.value);
			// The field is cleared after connecting, so the typed password does not stay in the
			// input.
			edtServerPassword.value = string.Empty;
			return;
		}
		else if (_t == btnPassCancel)
		{
			edtServerPassword.value = string.Empty;
			directPlayWindow.gameObject.SetActive(false);
			return;
		}
		else if (_t == btnBack)
		{
			// Back leaves the browser reset to the master list, so the next open starts from "All
			// Servers".
			currentServerList.RefreshButtonEnable();
			pnlMasterServerList.gameObject.SetActive(true);
			pnlFavoriteServerList.gameObject.SetActive(false);
			lblListHeader.text = "All Servers";
			lblListSwap.text = "Favorites";
			windowManager.Close(EnumNGUIWindow.ConnectToServer.ToString());
			windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
			return;
		}
		else if (_t == btnListSwap)
		{
			// The label names the list the button switches to: "Favorites" while the master list
			// shows, "All" while favorites show.
			if (lblListSwap.text == "Favorites")
			{
				pnlMasterServerList.GetComponent<MonoGameBrowserServerList>().RefreshButtonEnable();
				lblListHeader.text = "Favorite Servers";
				pnlMasterServerList.gameObject.SetActive(false);
				pnlFavoriteServerList.gameObject.SetActive(true);
				// Switching to favorites reloads them. Switching back calls PopulateServerListView
				// on the master list instead.
				pnlFavoriteServerList.GetComponent<MonoGameBrowserServerList>().RefreshServerList();
				lblListSwap.text = "All";
				return;
			}
			pnlMasterServerList.GetComponent<MonoGameBrowserServerList>().RefreshButtonEnable();
			lblListHeader.text = "All Servers";
			pnlMasterServerList.gameObject.SetActive(true);
			pnlMasterServerList.GetComponent<MonoGameBrowserServerList>().PopulateServerListView();
			pnlFavoriteServerList.gameObject.SetActive(false);
			lblListSwap.text = "Favorites";
			return;
		}
		else if (_t == btnRefresh)
		{
			// Refresh clears the search text before reloading the visible list.
			edtFindGame.value = string.Empty;
			currentServerList.RefreshServerList();
			return;
		}
		else if(_t == btnNextPage)
		{
			// Pages are zero-based. With three pages, Next stops at page 2 and Previous stops at
			// 0.
			if(currentServerList.CurrentPage < currentServerList.TotalPageCount - 1)
			{
				currentServerList.CurrentPage++;
			}
			return;
        }
		else if (_t == btnPreviousPage)
		{
			if (currentServerList.CurrentPage > 0)
			{
				currentServerList.CurrentPage--;
			}
			return;
		}
		else if (_t == btnFirstPage)
		{
			currentServerList.CurrentPage = 0;
			return;
		}
		else if (_t == btnLastPage)
		{
			// With TotalPageCount 3 this jumps to page 2.
			currentServerList.CurrentPage = currentServerList.TotalPageCount - 1;
			return;
		}
		else if (_t == btnAddFavorite)
		{
            int num = 0;
			// The favorite is built from the typed fields; a port that does not parse is stored as
			// 0.
			int.TryParse(edtServerPort.value, out num);
            GameServerInfo gameServerInfo = new GameServerInfo();
			gameServerInfo.SetValue(GameInfoString.IP, edtServerIP.value);
			gameServerInfo.SetValue(GameInfoInt.Port, num);
			// The display name is the IP and the port joined by two spaces. The host is marked as
			// a manual entry.
			gameServerInfo.SetValue(GameInfoString.GameName, gameServerInfo.GetValue(GameInfoString.IP) + "  " + gameServerInfo.GetValue(GameInfoInt.Port));
			gameServerInfo.SetValue(GameInfoString.GameHost, "Manual Entry");
			currentServerList.SaveServerAsFavorite(gameServerInfo);
			// The visible list is reloaded so that the new favorite can appear.
			currentServerList.RefreshServerList();
			return;
		}
		else if (_t == btnSearch)
		{
			// Filters the visible list by the search text without clearing the search field.
			currentServerList.FilterGameServers(edtFindGame.value);
		}
	}
}
