/*
 * Backs the Steam account window. Awake finds its buttons and feedback label and routes their
 * clicks here. Update copies the static sLoginResult message into the label. The start button
 * retries the login and, on success, opens the title menu and closes this window. MainMenuMono
 * also writes sLoginResult from its startup login, so a failure message shows when this window
 * opens.
 */
using System;
using UnityEngine;
using ManagedSteam;
public class NGuiWdwAccountSteam : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;
	
    private Transform btnStart;
    private Transform btnExit;
    private Transform btnWebsite;
    private UILabel lblFeedback;

    /// <summary>
    /// Null means there is nothing to show, and Update then leaves the label untouched.
    /// </summary>
    public static string sLoginResult = null;

    
    

    protected void Awake()
    {
        this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));

        // Each button is hooked up only when the window contains it.
        Transform wnd = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.AccountSteam);
        this.btnStart = wnd.Find("btnStart");
        if (this.btnStart)
        {
            this.btnStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnExit = wnd.Find("btnExit");
        if (this.btnExit)
        {
            this.btnExit.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.btnWebsite = wnd.Find("btnWebsite");
        if (this.btnWebsite)
        {
            this.btnWebsite.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            // The support link is a base constant with a support path appended.
            this.btnWebsite.GetComponent<NGuiButtonWWW>().url = BlockConstants.LookupKeyOne + "/support";
        }
        // The label has no presence check, so the window must contain lblFeedback or this line
        // throws.
        this.lblFeedback = wnd.Find("lblFeedback").GetComponent<UILabel>();

    }



    protected void Update()
    {
        if (sLoginResult != null)
        {
            this.lblFeedback.text = sLoginResult;
        }
    }

    protected void OnEnable()
    {
        // Blanked each time the window is enabled; on the next frame Update refills it if
        // sLoginResult is set.
        this.lblFeedback.text = string.Empty;
        this.btnExit.gameObject.SetActive(true);
    }

    protected void OnOpen()
    {
    }

    protected void OnClose()
    {
    }

    #region IGamePrefsChangedListener Implementation

    public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
    {

        if (_gamePrefEnum == EnumGamePrefs.PlayerPassword)
        {
        }
    }

    #endregion

    #region INGuiButtonOnClick Implementation

    public void NGuiButtonOnClick(Transform _t)
    {

        // The activeSelf check ignores clicks while the start button is hidden.
        if (this.btnStart.gameObject.activeSelf && _t == this.btnStart)
        {
            SteamInterface.Instance.Login();

            // Reset to empty rather than null, so Update blanks the label until the new reply
            // arrives.
            sLoginResult = string.Empty;

            Authenticator.Instance.LoginUserOnStartup(delegate(string _playername, bool _bLoginSuccessfull, string _msg)
            {
                sLoginResult = _msg;
                // On failure the window stays open and the label shows the message set above.
                if (!_bLoginSuccessfull)
                {
                }
                else
                {
                        //open main menu
                        this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
                        // Closed after the title menu opens, only once login has succeeded.
                        this.windowManager.Close(EnumNGUIWindow.AccountSteam.ToString());
                }
            });
        }
        else if (_t == this.btnExit)
        {
            Application.Quit();
        }
    }



    #endregion

}
