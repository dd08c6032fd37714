/*
 * Polls the shared version-check result each frame and reacts to it. An exact OK result closes the
 * window and starts auto-login, an OK result with extra text shows the newer version, and the
 * reject result asks for a download. Any other non-empty text is shown as an error, and an empty
 * result leaves the window unchanged. The start button offers the same close-and-login path by
 * hand.
 */
using System;
using UnityEngine;

public class NGuiWdwCheckingVersion : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;

    private Transform btnStart;
    private Transform wbWebsite;
    private UILabel lblText;

    private MainMenuMono mainMenu;

    protected void Awake()
    {
        mainMenu = (MainMenuMono)FindObjectOfType(typeof(MainMenuMono));
        windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));

        Transform wnd = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CheckingVersion);
        btnStart = wnd.Find("btnStart");
        if (btnStart)
            btnStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        wbWebsite = wnd.Find("btnWebsite");
        if (wbWebsite)
            wbWebsite.GetComponent<NGuiButtonWWW>().url = BlockConstants.LookupKeyOne;

        lblText = wnd.Find("lblText").GetComponent<UILabel>();
    }

    protected void Update()
    {
        // The prefix test comes first, so any OK-prefixed result is handled before the exact
        // reject check and the generic error check.
        if (PlayerLoginRequest.sCheckVersionResult.StartsWith(PlayerLoginRequest.OkPrefix))
        {
            // version is ok
            if (PlayerLoginRequest.sCheckVersionResult.Equals(PlayerLoginRequest.OkPrefix))
            {
                windowManager.Close(EnumNGUIWindow.CheckingVersion.ToString());
                mainMenu.StartAutoLogin();
            }
            else
            {
                // Shows the text after the first '#'; without a '#', IndexOf gives -1, so the
                // whole result string is shown.
                string newVersionText = PlayerLoginRequest.sCheckVersionResult.Substring(
                    PlayerLoginRequest.sCheckVersionResult.IndexOf('#') + 1);
                lblText.text = "A newer version is available:\n" + newVersionText;
            }
        }
        else if (PlayerLoginRequest.sCheckVersionResult.Equals(PlayerLoginRequest.NokPrefix))
        {
            // version is invalid
            lblText.text = "This version is not valid any more!\n" +
                "Please download a current version.";
        }
        else if (PlayerLoginRequest.sCheckVersionResult.Length > 0)
        {
            // an error has occurred during the communication!
            lblText.text = PlayerLoginRequest.sCheckVersionResult;
        }
    }

    protected void OnEnable()
    {
        // The start button is shown again each time the window is enabled.
        btnStart.gameObject.SetActive(true);
    }

    protected void OnOpen()
    {
    }

    protected void OnClose()
    {
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // Clicks on the start button count only while it is active.
        if (btnStart.gameObject.activeSelf && _t == btnStart)
        {
            windowManager.Close(EnumNGUIWindow.CheckingVersion.ToString());
            mainMenu.StartAutoLogin();
        }
    }
}
