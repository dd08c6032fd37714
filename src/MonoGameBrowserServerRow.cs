/*
 * Drives one row of the server browser list. SetGameInfo fills the row's labels from a
 * GameServerInfo and shows the row; HideGameInfo hides it. A click copies the server's IP and port
 * into the connect window's inputs and into GamePrefs, and makes the server the selection. It then
 * notifies the list through the stored delegate and rebuilds the window's detailed options panel.
 * A double-click does the same without the panel, then triggers the window's start button. The
 * selection is one static field shared by every row, and LateUpdate uses it to highlight only the
 * selected row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonoGameBrowserServerRow : MonoBehaviour
{
	public GameServerInfo gameServerInfo;
	
	public UILabel lblCurrentPlayers;
	public UILabel lblGameMode;
	public UILabel lblGameName;
	public UILabel lblLevelName;
	public UILabel lblMaxPlayers;
	public UILabel lblCountryCode;
	public UILabel lblPlayerName;
	public UILabel lblVersion;
	
	public UITexture texLock;
	public UITexture texStar;
	
	private UISprite spriteBackground;
	private UIInput edtServerIP;
	private UIInput edtServerPort;
	private UIGrid gameInfoGrid;
	
	private MonoGameBrowserServerList.DelegateSetRemoteGameServerInfo setRemoteGameServerInfo;
	/// <summary>
	/// Static, so every row compares itself against the same selection in LateUpdate.
	/// </summary>
	private static GameServerInfo SelectedGameServerInfo;
	
	/// <summary>
	/// True from SetGameInfo until HideGameInfo; while false, Update blanks the labels and
	/// ShowDetailedInfo does nothing.
	/// </summary>
	private bool isValid;
	
	/// <summary>
	/// Assigns gameServerInfo before EnableChildren, because EnableChildren returns early when it
	/// is null.
	/// </summary>
	public void SetGameInfo (GameServerInfo gameServerInfo, MonoGameBrowserServerList.DelegateSetRemoteGameServerInfo _setRemoteGameServerInfo)
	{
		this.gameServerInfo = gameServerInfo;
		this.isValid = true;
		this.setRemoteGameServerInfo = _setRemoteGameServerInfo;
		
		lblGameName.text = gameServerInfo.GetValue(GameInfoString.GameName);
		lblPlayerName.text = gameServerInfo.GetValue(GameInfoString.GameHost);
		lblGameMode.text = gameServerInfo.GetValue(GameInfoString.GameMode);
		lblLevelName.text = gameServerInfo.GetValue(GameInfoString.LevelName);
		
		lblMaxPlayers.text = gameServerInfo.GetValue(GameInfoInt.MaxPlayers).ToString();
		lblCurrentPlayers.text = gameServerInfo.GetValue(GameInfoInt.CurrentPlayers).ToString();
		lblCountryCode.text = gameServerInfo.GetValue(GameInfoString.CountryCode);
		// Drops the "Alpha" text and trims the rest, so "Alpha 1.2" displays as "1.2".
		lblVersion.text = gameServerInfo.GetValue(GameInfoString.Version).Replace("Alpha", string.Empty).Trim();
		
		if(gameServerInfo.GetValue(GameInfoBool.IsFavorite))
		{
			texStar.color = Color.yellow;
		}
		else
		{
			texStar.color = Color.gray;
		}
		
		if (gameServerInfo.GetValue(GameInfoBool.IsPasswordProtected))
		{
			texLock.color = Color.white;
		}
		else
		{
			texLock.color = Color.gray;
		}
		
		EnableChildren();
	}
	
	public void HideGameInfo()
	{
		// DisableChildren also nulls gameServerInfo, so OnClick and OnDoubleClick return early on
		// a hidden row.
		this.isValid = false;
		DisableChildren();
	}
	
	protected void ShowDetailedInfo ()
	{
		if (!isValid)
		{
			return;
		}
		
		Transform windowTransform = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);
		
		Dictionary <string, string> gameInfoValues = gameServerInfo.GetDisplayValues();
		
		GameObject gameOptionRowPrefab = windowTransform.FindChild("GameInfoHeader/Panel/GameOptionRow").gameObject;
		
		Transform gameOptionsGrid = windowTransform.FindChild("GameInfoHeader/Panel/Options");
		Transform gameHostTransform = windowTransform.FindChild("GameInfoHeader/GameHost");
		Transform gameNameTransform = windowTransform.FindChild("GameInfoHeader/GameName");
		
		// Destroy only takes effect later in the frame, so the grid is kept inactive and is
		// repositioned in RefreshLater after the frame ends.
		foreach (Transform i in gameOptionsGrid)
		{
			UnityEngine.Object.Destroy(i.gameObject);
		}

		gameOptionsGrid.gameObject.SetActive(false);
		
		// Sorted by key, so the option rows appear alphabetically.
		List <string> infoKeys = gameInfoValues.Keys.OrderBy(k => k).ToList();
		
		foreach (string key in infoKeys)
		{
			// These keys get no row; GameName is shown together with GameHost in the header label
			// instead.
			if (key.Equals("GUID") || key.Equals("SteamID") || key.Equals("IsPasswordProtected") || key.Equals("IsFavorite") || key.Equals("GameName"))
			{
				continue;
			}
			else if (key.Equals("GameHost"))
			{
				// Needs a "GameName" entry whenever "GameHost" exists, otherwise the dictionary
				// lookup throws.
				gameHostTransform.GetComponent<UILabel>().text = gameInfoValues[key] + " - " + gameInfoValues["GameName"];
				continue;
			}
			
			// Clones the template row found in the window; SetActive below makes the copy visible.
			GameObject rowObject = UnityEngine.Object.Instantiate(gameOptionRowPrefab) as GameObject;
			Transform t = rowObject.transform;
			t.parent = gameOptionsGrid;
			t.localScale = Vector3.one;
			t.localPosition = Vector3.one;
			rowObject.SetActive(true);
			
			t.FindChild("Title").GetComponent<UILabel>().text = key + ": ";
			t.FindChild("Value").GetComponent<UILabel>().text = gameInfoValues[key];
		}

		gameInfoGrid = gameOptionsGrid.GetComponent<UIGrid>();
		StartCoroutine(RefreshLater());
	}

	/// <summary>
	/// Waits for the end of the frame, after the old rows are destroyed, then shows the grid and
	/// lays out the new rows.
	/// </summary>
	protected IEnumerator RefreshLater()
	{
		yield return new WaitForEndOfFrame();
		gameInfoGrid.gameObject.SetActive(true);
		gameInfoGrid.Reposition();
	}
	
	protected void OnClick ()
	{
		if(gameServerInfo == null)
			return;

		Transform windowTransform = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);
		
		edtServerIP = windowTransform.Find("edtServerIP").GetComponent<UIInput>();
		edtServerPort = windowTransform.Find("edtServerPort").GetComponent<UIInput>();
		
		edtServerIP.text = gameServerInfo.GetValue(GameInfoString.IP);
		edtServerPort.text = gameServerInfo.GetValue(GameInfoInt.Port).ToString();

		GamePrefs.Set (EnumGamePrefs.ConnectToServerIP, gameServerInfo.GetValue(GameInfoString.IP));
		GamePrefs.Set (EnumGamePrefs.ConnectToServerPort, gameServerInfo.GetValue(GameInfoInt.Port));
		
		// LateUpdate of every row reads this, so the highlight moves to the clicked row.
		SelectedGameServerInfo = gameServerInfo;
		ConnectionManager.Instance.LastGameServerInfo = SelectedGameServerInfo;
		
		setRemoteGameServerInfo(gameServerInfo);
		
		ShowDetailedInfo();
		
		// Set at once, without waiting for this row's next LateUpdate.
		spriteBackground.color = Color.white;
	}

	protected void OnDoubleClick ()
	{
		if(gameServerInfo == null)
			return;

		Transform windowTransform = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);

		edtServerIP = windowTransform.Find("edtServerIP").GetComponent<UIInput>();
		edtServerPort = windowTransform.Find("edtServerPort").GetComponent<UIInput>();

		edtServerIP.text = gameServerInfo.GetValue(GameInfoString.IP);
		edtServerPort.text = gameServerInfo.GetValue(GameInfoInt.Port).ToString();

		GamePrefs.Set (EnumGamePrefs.ConnectToServerIP, gameServerInfo.GetValue(GameInfoString.IP));
		GamePrefs.Set (EnumGamePrefs.ConnectToServerPort, gameServerInfo.GetValue(GameInfoInt.Port));

		SelectedGameServerInfo = gameServerInfo;
		ConnectionManager.Instance.LastGameServerInfo = SelectedGameServerInfo;

		setRemoteGameServerInfo(gameServerInfo);

		spriteBackground.color = Color.white;

		// Hands the window's btnStart transform to its button handler, as if the start button had
		// been clicked.
		windowTransform.gameObject.GetComponent<NGuiWdwConnectToServer>().NGuiButtonOnClick(windowTransform.FindChild("btnStart"));
	}
	
	protected void Start ()
	{
		// spriteBackground stays null until Start runs, and LateUpdate writes to it every frame.
		spriteBackground = transform.FindChild("Background").gameObject.GetComponent<UISprite>();
	}
	
	protected void Update ()
	{
		// Runs every frame while the row is hidden; the version label is not cleared here.
		if(!isValid)
		{
			lblGameName.text = string.Empty;
			lblPlayerName.text = string.Empty;
			lblGameMode.text = string.Empty;
			lblLevelName.text = string.Empty;
			
			lblMaxPlayers.text = string.Empty;
			lblCurrentPlayers.text = string.Empty;
			lblCountryCode.text = string.Empty;
		}
	}
	
	protected void LateUpdate ()
	{
		// Highlights the row when its info has the same hash code as the shared selection; all
		// other rows turn gray.
		if(isValid && gameServerInfo != null && SelectedGameServerInfo != null && gameServerInfo.GetHashCode() == SelectedGameServerInfo.GetHashCode() )
		{
			spriteBackground.color = Color.white;
		}
		else
		{
			spriteBackground.color = Color.gray;
		}
	}
	
	protected void DisableChildren ()
	{
		gameServerInfo = null;
		// Turning off the collider stops clicks on the hidden row; Background stays active, and
		// only its sprite is hidden.
		collider.enabled = false;
		foreach (Transform child in transform)
		{
			if (!child.name.Equals("Background"))
			{
				child.gameObject.SetActive(false);
			}
			else
			{
				child.gameObject.GetComponent<UISprite>().enabled = false;
			}
		}
	}
	
	protected void EnableChildren ()
	{
		// Leaves the row hidden when no info has been assigned.
		if(gameServerInfo == null)
			return;
		
		collider.enabled = true;
		foreach (Transform child in transform)
		{
			if (!child.name.Equals("Background"))
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.GetComponent<UISprite>().enabled = true;
			}
		}
	}
}
