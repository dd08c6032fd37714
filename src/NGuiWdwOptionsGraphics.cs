/*
 * Drives the graphics options window. Awake caches the widgets, keeps only screen resolutions
 * wider than 800 pixels, and fills the anti-aliasing and shadow popups from fixed label arrays
 * whose positions are the numbers GamePrefs stores. OnEnable maps the stored prefs onto the
 * widgets. The three slider callbacks turn slider positions into pref values and save them at
 * once. Resolution, fullscreen, anti-aliasing, shadows and the checkboxes are written only in
 * OnAccept when OK is pressed. The callbacks read UIProgressBar.current, so they work only when
 * called from an NGUI change event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiWdwOptionsGraphics : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;
    private Transform btnOk;
    private UISlider sliderChunkViewDistance;
    private UISlider sliderFOV;
    private UISlider sliderLOD;
    private UILabel lblViewDistance;
    private UILabel lblFOV;
    private UILabel lblLod;
    private UIPopupList popResolution;
    private UIPopupList popAntiAliasing;
    private UIPopupList popShadows;
    private UICheckbox cbxFullscreen;
    private UICheckbox cbxImageEffects;
    private UICheckbox cbxReflectiveWater;
    private UICheckbox cbxDeferredLighting;
    private Resolution[] aResolutions;
    /// <summary>
    /// Each label's position is the value saved as OptionsAA, so reordering the entries changes
    /// what the stored numbers mean.
    /// </summary>
    private string[] aAA = new string[4]
    {
        "Off",
        "2x",
        "4x",
        "8x"
    };
    /// <summary>
    /// Each entry's position is saved as OptionsShadowDistance, where 0 means "No Shadows".
    /// </summary>
    private string[] aShadows = new string[5]
    {
        "No Shadows",
        "Low",
        "Middle",
        "High",
        "Ultra"
    };

    protected void Awake()
    {
        this.windowManager = (GUIWindowManager) UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsGraphics);
        this.btnOk = window.Find("btnOk").transform;
        if ((UnityEngine.Object) this.btnOk != (UnityEngine.Object) null)
            this.btnOk.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.lblViewDistance = window.Find("lblViewDistance").GetComponent<UILabel>();
        this.sliderChunkViewDistance = window.Find("sldChunkViewDistance").GetComponent<UISlider>();
        // Seven steps give positions 0, 1/6, and so on up to 1, which the callback maps to view
        // distances 5 through 11.
        this.sliderChunkViewDistance.numberOfSteps = 7;
        this.lblFOV = window.Find("lblFOVValue").GetComponent<UILabel>();
        this.sliderFOV = window.Find("sldFOV").GetComponent<UISlider>();
        this.lblLod = window.Find("lblLODValue").GetComponent<UILabel>();
        this.sliderLOD = window.Find("sldLODDistance").GetComponent<UISlider>();
        this.popResolution = window.Find("popResolution").GetComponent<UIPopupList>();
        this.popAntiAliasing = window.Find("popAA").GetComponent<UIPopupList>();
        this.popShadows = window.Find("popShadows").GetComponent<UIPopupList>();
        this.cbxFullscreen = window.Find("cbxFullscreen").GetComponent<UICheckbox>();
        this.cbxImageEffects = window.Find("cbxEnableImageEffects").GetComponent<UICheckbox>();
        this.cbxReflectiveWater = window.Find("cbxReflectiveWater").GetComponent<UICheckbox>();
        this.cbxDeferredLighting = window.Find("cbxDeferredLighting").GetComponent<UICheckbox>();
        List<Resolution> resolutionList = new List<Resolution>();
        foreach (Resolution resolution in Screen.resolutions)
        {
            // This first filter drops narrow modes; OnEnable filters again against
            // BlockConstants.DefaultResolution.
            if (resolution.width > 800)
                resolutionList.Add(resolution);
        }
        this.aResolutions = resolutionList.ToArray();
        // The lists are cleared before filling, so the popup holds exactly the array's labels in
        // array order.
        this.popAntiAliasing.items.Clear();
        foreach (string str in this.aAA)
            this.popAntiAliasing.items.Add(str);
        this.popShadows.items.Clear();
        foreach (string str in this.aShadows)
            this.popShadows.items.Add(str);
    }

    protected void OnEnable()
    {
        // Inverse of OnSliderViewDistanceChange: a stored distance of 8 gives (8 - 5) / 6 = 0.5.
        this.sliderChunkViewDistance.value = ((float) GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance) - 5f) / 6f;
        // Maps the stored field of view linearly between TargetFpsMid, which gives 0, and
        // TargetFpsVr, which gives 1.
        this.sliderFOV.value = ((float) GamePrefs.GetInt(EnumGamePrefs.OptionsFieldOfView) - (float) BlockConstants.TargetFpsMid) / (BlockConstants.TargetFpsVr - BlockConstants.TargetFpsMid);
        this.sliderLOD.value = GamePrefs.GetFloat(EnumGamePrefs.OptionsLODDistance);
        // The LOD label is set directly from the slider value, so it is correct even if assigning
        // the value raises no change event.
        this.lblLod.text = string.Format("{0}%", (object) (int) (this.sliderLOD.value * 100f));
        // The resolution list is rebuilt on every enable in the "W x H" form that OnAccept later
        // splits on 'x'.
        this.popResolution.items.Clear();
        for (int index = 0; index < this.aResolutions.Length; ++index)
        {
            Resolution resolution = this.aResolutions[index];
            if (resolution.width >= BlockConstants.DefaultResolution.x && resolution.height >= BlockConstants.DefaultResolution.y)
                this.popResolution.items.Add(string.Concat((object) resolution.width, (object) " x ", (object) resolution.height));
        }
        // Reads the resolution that Unity's player keeps under its Screenmanager keys and falls
        // back to DefaultResolution when a key is absent.
        string str = string.Concat((object) (PlayerPrefs.HasKey("Screenmanager Resolution Width") ? PlayerPrefs.GetInt("Screenmanager Resolution Width") : BlockConstants.DefaultResolution.x), (object) " x ", (object) (PlayerPrefs.HasKey("Screenmanager Resolution Height") ? PlayerPrefs.GetInt("Screenmanager Resolution Height") : BlockConstants.DefaultResolution.y));
        this.popResolution.value = str;
        this.cbxFullscreen.isChecked = PlayerPrefs.HasKey("Screenmanager Is Fullscreen mode") && PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") != 0;
        // The stored index picks the label. A stored value greater than the array length falls
        // back to 0, which is "Off"; the shadows line does the same with "No Shadows".
        this.popAntiAliasing.value = this.aAA[GamePrefs.GetInt(EnumGamePrefs.OptionsAA) <= this.aAA.Length ? GamePrefs.GetInt(EnumGamePrefs.OptionsAA) : 0];
        this.popShadows.value = this.aShadows[GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance) <= this.aShadows.Length ? GamePrefs.GetInt(EnumGamePrefs.OptionsShadowDistance) : 0];
        this.cbxImageEffects.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsImageEffects);
        this.cbxReflectiveWater.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsReflectiveWater);
        this.cbxDeferredLighting.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsDeferredLighting);
    }

    public void OnViewDistValueChanged()
    {
        this.OnSliderViewDistanceChange(UIProgressBar.current.value);
    }

    public void OnLODDistValueChanged()
    {
        this.OnSliderLODDistChange(UIProgressBar.current.value);
    }

    public void OnFOVValueChanged()
    {
        this.OnSliderFOVChange(UIProgressBar.current.value);
    }

    protected void OnSliderViewDistanceChange(float _v)
    {
        // Adding 0.5 before the int cast rounds to the nearest step: 1/6 gives 1 + 0.5 + 5 = 6.5,
        // so the distance is 6, and 0.5 gives 8.5, so it is 8.
        int _v1 = (int) (_v * 6f + 0.5f + 5f);
        this.lblViewDistance.text = string.Empty + (object) _v1;
        GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, _v1);
    }

    protected void OnSliderLODDistChange(float _v)
    {
        // The slider is pushed back up to 0.25, and the saved value is clamped to the range 0.25
        // to 1; for example, 0.1 is stored and shown as 25%.
        if (_v < 0.25f)
            this.sliderLOD.value = 0.25f;
        float num = Mathf.Clamp(_v, 0.25f, 1f);
        this.lblLod.text = string.Format("{0}%", (object) (int) (num * 100f));
        GamePrefs.Set(EnumGamePrefs.OptionsLODDistance, num);
    }

    protected void OnSliderFOVChange(float _v)
    {
        // The result is truncated, not rounded: TargetFpsMid plus the int part of v times
        // (TargetFpsVr - TargetFpsMid).
        int _v1 = BlockConstants.TargetFpsMid + (int) (_v * ((float) BlockConstants.TargetFpsVr - (float) BlockConstants.TargetFpsMid));
        this.lblFOV.text = string.Empty + (object) _v1;
        GamePrefs.Set(EnumGamePrefs.OptionsFieldOfView, _v1);
    }

    private void OnAccept()
    {
        if (!this.popResolution.value.IsEmpty<char>())
        {
            // Expects the "W x H" form built in OnEnable: "1920 x 1080" splits into "1920 " and "
            // 1080", which are trimmed and then parsed.
            string[] strArray = this.popResolution.value.Split('x');
            int width = int.Parse(strArray[0].Trim());
            int height = int.Parse(strArray[1].Trim());
            PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
            // The display mode changes only when size or fullscreen differs from the current
            // screen, and then the windows are recentred for the new size.
            if (Screen.width != width || Screen.height != height || Screen.fullScreen != this.cbxFullscreen.isChecked)
            {
                Screen.SetResolution(width, height, this.cbxFullscreen.isChecked);
                this.windowManager.RecenterAllWindows(width, height);
            }
            // The fullscreen flag is saved whenever a resolution is selected, even when the mode
            // did not change.
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", this.cbxFullscreen.isChecked ? 1 : 0);
        }
        for (int index = 0; index < this.aAA.Length; ++index)
        {
            // Finds the index of the chosen label; if nothing matches, the stored pref is left
            // unchanged.
            if (this.aAA[index].Equals(this.popAntiAliasing.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsAA, index);
                break;
            }
        }
        for (int index = 0; index < this.aShadows.Length; ++index)
        {
            if (this.aShadows[index].Equals(this.popShadows.value))
            {
                GamePrefs.Set(EnumGamePrefs.OptionsShadowDistance, index);
                break;
            }
        }
        // The checkbox options are saved on every accept, whatever the resolution step did.
        GamePrefs.Set(EnumGamePrefs.OptionsImageEffects, this.cbxImageEffects.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsReflectiveWater, this.cbxReflectiveWater.isChecked);
        GamePrefs.Set(EnumGamePrefs.OptionsDeferredLighting, this.cbxDeferredLighting.isChecked);
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (!((UnityEngine.Object) _t == (UnityEngine.Object) this.btnOk))
            return;
        // Settings are read and saved from the widgets before the window closes.
        this.OnAccept();
        this.windowManager.Close(EnumNGUIWindow.OptionsGraphics.ToString());
        this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
    }
}
