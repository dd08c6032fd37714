/*
 * Lets the player choose one of four model and texture combinations through four checkboxes.
 * OnEnable checks the box that matches the stored OptionsPlayerModel and OptionsPlayerModelTexture
 * prefs. OnAccept, run when OK is pressed, writes the checked choice back before the window
 * returns to the options selection window.
 */
using System;
using UnityEngine;

public class NGuiWdwOptionsPlayer : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;
    private Transform btnOk;
    private UICheckbox chkMaleModel1;
    private UICheckbox chkMaleModel2;
    private UICheckbox chkFemaleModel1;
    private UICheckbox chkFemaleModel2;

    protected void Awake()
    {
        this.windowManager = (GUIWindowManager) UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsPlayer);
        this.btnOk = window.Find("btnOk").transform;
        if ((UnityEngine.Object) this.btnOk != (UnityEngine.Object) null)
            this.btnOk.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        // The paths go through the PlayerSelectionRoot child, and all four lookups assume those
        // children exist.
        this.chkMaleModel1 = window.Find("PlayerSelectionRoot/cbxMaleSkin1").GetComponent<UICheckbox>();
        this.chkMaleModel2 = window.Find("PlayerSelectionRoot/cbxMaleSkin2").GetComponent<UICheckbox>();
        this.chkFemaleModel1 = window.Find("PlayerSelectionRoot/cbxFemaleSkin1").GetComponent<UICheckbox>();
        this.chkFemaleModel2 = window.Find("PlayerSelectionRoot/cbxFemaleSkin2").GetComponent<UICheckbox>();
    }

    protected void OnEnable()
    {
        // Any model other than "playerMale" is treated as female. For example, "playerFemale" with
        // "Player/Female/Player_female_2" checks chkFemaleModel2.
        if (GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModel).Equals("playerMale"))
        {
            // The comparisons are exact and case-sensitive, so any male texture other than this
            // first one checks the second male box.
            if (GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModelTexture).Equals("Player/Male/player_male"))
                this.chkMaleModel1.isChecked = true;
            else
                this.chkMaleModel2.isChecked = true;
        }
        else if (GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModelTexture).Equals("Player/Female/Player_female"))
            this.chkFemaleModel1.isChecked = true;
        else
            this.chkFemaleModel2.isChecked = true;
    }

    private void OnAccept()
    {
        // Male wins if either male box is checked. With every box unchecked, the fallback saves
        // "playerFemale" with "Player/Female/Player_female_2".
        if (this.chkMaleModel1.isChecked || this.chkMaleModel2.isChecked)
        {
            GamePrefs.Set(EnumGamePrefs.OptionsPlayerModel, "playerMale");
            GamePrefs.Set(EnumGamePrefs.OptionsPlayerModelTexture, this.chkMaleModel1.isChecked ? "Player/Male/player_male" : "Player/Male/player_male2");
        }
        else
        {
            GamePrefs.Set(EnumGamePrefs.OptionsPlayerModel, "playerFemale");
            GamePrefs.Set(EnumGamePrefs.OptionsPlayerModelTexture, this.chkFemaleModel1.isChecked ? "Player/Female/Player_female" : "Player/Female/Player_female_2");
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (!((UnityEngine.Object) _t == (UnityEngine.Object) this.btnOk))
            return;
        // The choice is saved before the window closes, and any click other than OK is ignored.
        this.OnAccept();
        this.windowManager.Close(EnumNGUIWindow.OptionsPlayer.ToString());
        this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
    }
}
