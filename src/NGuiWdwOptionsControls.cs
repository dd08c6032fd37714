/*
 * Drives the controls options window: a mouse sensitivity slider, an invert-mouse checkbox, and a
 * grid of key binding rows built from CustomInputs. Clicking a row's sprite starts key capture,
 * and OnGUI then hands each GUI event's key code to CustomInputs until ControlOnSet rebuilds the
 * rows and ends capture. Sensitivity is written to GamePrefs as the slider moves, while the invert
 * flag and bindings are stored by Ok or Apply.
 */
using System;
using System.Xml.XPath;

using UnityEngine;

public class NGuiWdwOptionsControls : MonoBehaviour, INGuiButtonOnClick
{
    protected void Awake()
    {
        this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsControls);
        this.needRepo = false;
        this.keyNeedSet = false;
        // -1 means no control is waiting for a key.
        this.SetKey = -1;
        this.SetUpClickHandler("btnOk", ref this.btnOk);
        this.SetUpClickHandler("btnApply", ref this.btnApply);
        this.SetUpClickHandler("btnCancel", ref this.btnCancel);
        this.SetUpClickHandler("btnReset", ref this.btnReset);
        this.lblMouseSensitivityValue = window.FindInChilds("lblMouseSensitivityValue").GetComponent<UILabel>();
        this.sldMouseSensitivity = window.FindInChilds("sldMouseSensitivity").GetComponent<UISlider>();
        // The slider is stepped, and the sensitivity pref is mapped to and from it with a factor
        // of 11.
        this.sldMouseSensitivity.numberOfSteps = 11;
        this.cbxInvertMouse = window.FindInChilds("cbxInvertMouse").GetComponent<UICheckbox>();

        CustomInputs.Instance.loadConfig();

        CustomInputs.Instance.ControlWindow = this;

        // The template row must be found before CreateControlEntries, which instantiates every row
        // from it.
        controlTemplate = window.FindInChilds("Control").gameObject;
        this.CreateControlEntries();
    }

    protected void OnGUI()
    {
        // OnGUI can run several times a frame, so the current key code is passed on each call
        // while capture lasts.
        if (this.keyNeedSet && this.SetKey > -1)
        {
            CustomInputs.Instance.setControl(Event.current.keyCode, this.SetKey);
        }
    }
    protected void LateUpdate()
    {
        // Repositioning is deferred to here so the grid lays out the rows added earlier.
        if (this.controlGrid != null && this.needRepo)
        {
            this.controlGrid.GetComponent<UIGrid>().Reposition();
            this.needRepo = false;
        }
    }

    protected void CreateControlEntries()
    {
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsControls);
        this.controlGrid = window.FindInChilds("3 ControlSettingsGrid");
        // Old rows are destroyed first; Destroy takes effect only after the current update, which
        // is why needRepo also asks for a later Reposition.
        foreach (Transform child in this.controlGrid)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        this.controlGrid.GetComponent<UIGrid>().Reposition();


        for (int i = 0; i < CustomInputs.Instance.DescriptionString.Length; i++)
        {
            GameObject controlObj = UnityEngine.Object.Instantiate(controlTemplate) as GameObject;
            // Names are a two-digit index plus the description, so index 3 "Jump" gives "03Jump".
            // NGuiButtonOnClick strips the first two characters to recover the EnumControls name,
            // so this holds only for indices below 100.
            controlObj.name = string.Format("{0}{1}{2}", (i < 10 ? "0" : string.Empty), i, CustomInputs.Instance.DescriptionString[i]);
            controlObj.transform.parent = this.controlGrid;
            controlObj.transform.localPosition = Vector3.zero;
            controlObj.transform.localScale = Vector3.one;
            controlObj.SetActive(true);
            // two action for the same key hack
            if (CustomInputs.Instance.DescriptionString[i].Equals("Reload"))
            {
                controlObj.transform.FindChild("lblName").GetComponent<UILabel>().text = string.Format("{0}:", CustomInputs.Instance.DescriptionString[i]+
                    "/Take All");
            }
            else
            {
                controlObj.transform.FindChild("lblName").GetComponent<UILabel>().text = string.Format("{0}:", CustomInputs.Instance.DescriptionString[i]);
            }
            controlObj.transform.FindChild("lblValue").GetComponent<UILabel>().text = string.Format("{0}", CustomInputs.Instance.inputString[i].ToString());

            // Clicks on the row sprite reach the last branch of NGuiButtonOnClick, where the
            // sprite's parent is the row.
            controlObj.transform.FindChild("Sprite").GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        this.needRepo = true;
    }

    protected void OnEnable()
    {
        this.cbxInvertMouse.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsInvertMouse);
        // A stored sensitivity of 6 puts the slider at 6/11, about 0.545.
        this.sldMouseSensitivity.value = (float)(GamePrefs.GetInt(EnumGamePrefs.OptionsMouseSensitivity)) / 11f;
        CustomInputs.Instance.loadConfig();
        CustomInputs.Instance.Setup();
        this.CreateControlEntries();
    }

    public void OnSliderMouseSensitivityChange()
    {        
	    float num = this.sldMouseSensitivity.value;
        // Adding 0.5 before truncating rounds to the nearest value: 0.545 * 11 + 0.5 = 6.5, which
        // is stored as 6.
        GamePrefs.Set(EnumGamePrefs.OptionsMouseSensitivity, (int)(num * 11f + 0.5f));
        this.UpdateMouseSensitivityLabel();
    }

    private void UpdateMouseSensitivityLabel()
    {        
	    this.lblMouseSensitivityValue.text = string.Empty + GamePrefs.GetInt(EnumGamePrefs.OptionsMouseSensitivity);
    }

    protected void applyChanges()
    {        
	    GamePrefs.Set(EnumGamePrefs.OptionsInvertMouse, this.cbxInvertMouse.isChecked);
        CustomInputs.Instance.SaveInputs();
    }

    protected void SetUpClickHandler(string name, ref Transform trans)
    {
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsControls); 
        trans = window.FindInChilds(name).transform;
        if (trans != null)
        {
            trans.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
    }

    public void ControlOnSet(int index, string value)
    {
        // Rebuilds every row from CustomInputs rather than one entry, then ends key capture.
        this.CreateControlEntries();
        this.keyNeedSet = false;
        this.SetKey = -1;
        this.needRepo = true;
    }

    public void NGuiButtonOnClick(Transform _t)
    {        
        if (_t == this.btnOk)
        {
            this.applyChanges();
            // Ok applies the changes, then swaps back to the options selection window; Cancel does
            // the same swap without applying.
            this.windowManager.Close(EnumNGUIWindow.OptionsControls.ToString());
            this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
        }
        else if (_t == this.btnApply)
        {
            this.applyChanges();
        }
        else if (_t == this.btnCancel)
        {
            this.windowManager.Close(EnumNGUIWindow.OptionsControls.ToString());
            this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
        }
        else if (_t == this.btnReset)
        {
            CustomInputs.Instance.reset2defaults();
            CreateControlEntries();
        }
        else
        {
            string controlString = _t.parent.name.Substring(2);
            // Enum.Parse throws ArgumentException if the name is not an EnumControls member.
            // SetKey gets the member's value, not the row index.
            SetKey = (int)Enum.Parse(typeof(EnumControls), controlString);
            // The row shows the localized prompt and its highlight until the grid is rebuilt.
            _t.parent.FindChild("lblValue").GetComponent<UILabel>().text = Localization.Get("lblPressBtn");
            _t.parent.FindChild("Highlight").gameObject.SetActive(true);
            keyNeedSet = true;
        }
    }

    private GUIWindowManager windowManager;

    private Transform btnOk;

    private Transform btnApply;

    private Transform btnCancel;

    private Transform btnReset;

    private UISlider sldMouseSensitivity;

    private UILabel lblMouseSensitivityValue;

    private UICheckbox cbxInvertMouse;

    private int SetKey;

    private bool keyNeedSet;

    private bool needRepo;

    private Transform controlGrid;

    private GameObject controlTemplate;
}
