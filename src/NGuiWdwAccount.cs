/*
 * Drives the account login window. Awake finds its buttons and fields and routes their clicks
 * here, OnOpen fills name, password and autologin from GamePrefs, and a login click saves them and
 * starts PlayerLoginRequest.PlayerLogin as a coroutine. Update copies LoginService's result text
 * into the feedback label and reveals the back button once login succeeds. OnClose saves the
 * autologin checkbox.
 */
using UnityEngine;

public class NGuiWdwAccount : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
	private GUIWindowManager windowManager;
	private Transform trBtnLogin;
	private Transform trBtnBack;
	private Transform trBtnWebsite;
	private UIInput UiName;
	private UIInput UiPass;
	private UICheckbox UiCbxAutologin;
	private UILabel UiMessages;

	protected void Awake()
	{
		this.windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Account);

		this.trBtnLogin = window.Find("btnStart");
		if (this.trBtnLogin)
		{
			this.trBtnLogin.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		this.trBtnBack = window.Find("btnBack");
		if (this.trBtnBack)
		{
			this.trBtnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		this.trBtnWebsite = window.Find("btnWebsite");
		if (this.trBtnWebsite)
		{
			this.trBtnWebsite.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            trBtnWebsite.GetComponent<NGuiButtonWWW>().url = BlockConstants.LookupKeyOne + "/support";
		}

		this.UiName = window.Find("edtUsername").GetComponent<UIInput>();
		this.UiPass = window.Find("edtPassword").GetComponent<UIInput>();
		this.UiMessages = window.Find("lblFeedback").GetComponent<UILabel>();
		this.UiCbxAutologin = window.Find("cbxAutologin").GetComponent<UICheckbox>();
	}

	protected void Update()
	{
		if (!this.trBtnBack.gameObject.activeSelf && LoginService.IsSuccess())
		{
			this.trBtnBack.gameObject.SetActive(true);
		}
		if (LoginService.GetResult().Length != 0)
		{
			this.UiMessages.text = LoginService.GetResult();
		}
	}

	protected void OnEnable()
	{
		this.UiMessages.text = string.Empty;
		this.UiCbxAutologin.isChecked = false;
		this.UiCbxAutologin.gameObject.SetActive(true);
		this.trBtnBack.gameObject.SetActive(false);
	}

	protected void OnOpen()
	{
		GamePrefs.AddChangeListener(this);
		this.UiName.value = GamePrefs.GetString(EnumGamePrefs.PlayerName);
		// The password is kept in GamePrefs in transformed form; GameUtils.XorWithEncryptionKey is
		// applied when storing it and again when reading it back.
		string @string = GamePrefs.GetString(EnumGamePrefs.PlayerPassword);
		this.UiPass.value = GameUtils.XorWithEncryptionKey(@string);
		this.UiCbxAutologin.isChecked = GamePrefs.GetBool(EnumGamePrefs.PlayerAutologin);
	}

	protected void OnClose()
	{
		GamePrefs.RemoveChangeListener(this);
		GamePrefs.Set(EnumGamePrefs.PlayerAutologin, this.UiCbxAutologin.isChecked);
	}

	public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
	{
		if (_gamePrefEnum == EnumGamePrefs.PlayerPassword)
		{
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		// The login button only counts while it is active.
		if (this.trBtnLogin.gameObject.activeSelf && _t == this.trBtnLogin)
		{
			GamePrefs.Set(EnumGamePrefs.PlayerName, this.UiName.value);
			string str = GameUtils.XorWithEncryptionKey(this.UiPass.value);
			GamePrefs.Set(EnumGamePrefs.PlayerPassword, str);
			this.UiMessages.text = "Logging in. Please wait...";

			// The previous result is cleared first so Update does not show a stale message; the
			// name and password passed on are read back from GamePrefs.
			LoginService.ClearResult();
			StartCoroutine(PlayerLoginRequest.PlayerLogin(GamePrefs.GetString(EnumGamePrefs.PlayerName), GameUtils.XorWithEncryptionKey(GamePrefs.GetString(EnumGamePrefs.PlayerPassword)), delegate(string _name, bool _result, string _msg)
			{
				// On success, the account window is swapped for the title menu; any message,
				// whether or not login succeeded, goes to the feedback label.
				if (_result)
				{
					this.windowManager.Close(EnumNGUIWindow.Account.ToString());
					this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
				}
				if (_msg != null)
				{
					this.UiMessages.text = _msg;
				}
			}));
		}
		else if (_t == this.trBtnBack)
		{
			// Back leads to the options selection window.
			this.windowManager.Close(EnumNGUIWindow.Account.ToString());
			this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
		}
	}
}
