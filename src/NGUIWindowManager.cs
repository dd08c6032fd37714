/*
 * Singleton that finds pre-built NGUI windows by enum value and opens, closes and relabels them.
 * Awake maps each Windows entry to an enum value parsed from its name, so it must run before other
 * calls. ShowAll(false) closes and remembers the open windows, and ShowAll(true) reopens them.
 * Every show path ends in Show(Transform, bool), which sends OnClose before hiding and schedules
 * OnOpen 0.1 seconds after showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NGUIWindowManager : MonoBehaviour
{
    //to use, create singleton wdw manager with pre made NGUI wdws as childs of this game object. two external function calls: Show and SetLabelText
    //Show: NGUIWindowManager.Instance.Show(EnumNGUIWindow.UnlockMessages, true);
    //SetLabelText: NGUIWindowManager.Instance.SetLabelText(EnumNGUIWindow.UnlockMessages, "Unlock");   
    //the _wdwName strings correspond to child names starting with "wdw". i. e. "wdwUnlockNotifier".

    public static NGUIWindowManager Instance;

    /// <summary>
    /// Each name is a three-character prefix plus an EnumNGUIWindow member name, e.g. "wdwCrafting"
    /// registers under Crafting.
    /// </summary>
    public Transform[] Windows;
    public Transform NGuiInvGridLootContainer, NGuiUpperBackpack;

    //Dictionary <wdwName, Transform of wdw root object>
    private Dictionary<EnumNGUIWindow, Transform> wdwDireferences = new Dictionary<EnumNGUIWindow, Transform>();
    private HashSet<EnumNGUIWindow> wdwOpenSuppressed = new HashSet<EnumNGUIWindow> ();
    /// <summary>
    /// While false, Show and SetLabelText deactivate windows even when asked to show them.
    /// </summary>
    private bool wdwAllowOpen = true;

    protected void Awake()
    {
        Instance = this;
        wdwAllowOpen = true;
        
        //create dictionary
        for(int i = 0; i < Windows.Length; i++)
        {
            Transform t = Windows[i];
            //strip "Wdw" prefix
            string wdwName = t.name.Substring(3);
            // Enum.Parse throws on a name that is not a member; a duplicate name replaces the
            // earlier entry.
            EnumNGUIWindow wdw = (EnumNGUIWindow) System.Enum.Parse(typeof(EnumNGUIWindow), wdwName);
            wdwDireferences[wdw] = t;
        }
        Transform crafting;
        if (wdwDireferences.TryGetValue(EnumNGUIWindow.Crafting, out crafting))
        {

            NGuiInvGridCrafting scrapable = crafting.Find("InvGridCrafting").GetComponent<NGuiInvGridCrafting>();
            if (scrapable != null)
            {
                scrapable.Initialize();
            }
        }


    }

    public Transform GetWindow(EnumNGUIWindow _wdw)
    {
        // Unlike Show and IsShowing, this throws KeyNotFoundException for an unregistered window.
        return wdwDireferences[_wdw];
    }

    public void ShowAll(bool _bShow)
    {
        // The flag must be true before reopening, since Show combines it with the request.
        wdwAllowOpen = _bShow;
        if (!_bShow)
        {
            //close all
            wdwOpenSuppressed.Clear();
            // Only windows that are actually open are recorded.
            foreach (EnumNGUIWindow wdw in wdwDireferences.Keys)
            {
                if (IsShowing(wdw))
                {
                    wdwOpenSuppressed.Add(wdw);
                    Show(wdw, false);
                }
            }
        }
        else
        {
            //re-open all;
            foreach (EnumNGUIWindow suppressedWdw in wdwOpenSuppressed)
            {
                // The set is kept after reopening and is cleared only at the next ShowAll(false).
                Show(suppressedWdw, true);
            }
        }
    

    }

    public bool IsShowing(EnumNGUIWindow _eWindow)
    {
        Transform t = wdwDireferences.ContainsKey(_eWindow) ? wdwDireferences[_eWindow] : null;

        if (t != null)
        {
            return t.gameObject.activeSelf;
        }
        return false;
    }
    public bool IsShowing(Transform _wdwTransform)
    {
        return _wdwTransform.gameObject.activeSelf;
    }
    public Transform Open(EnumNGUIWindow _eWindow)
    {
        return Show(_eWindow, true);
    }

    public void Close(EnumNGUIWindow _eWindow)
    {
        if (SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance != null)
            SingletonMonoBehaviour<NGuiWdwInfoPopup>.Instance.HideNow();
        Show(_eWindow, false);
    }

    public Transform Show(EnumNGUIWindow _eWindow, bool _bEnable)
    {
        Transform t = wdwDireferences.ContainsKey(_eWindow) ? wdwDireferences[_eWindow] : null;

        if (t != null)
        {
            Show(t, _bEnable);
        }
        return t;
    }

    public void Show(Transform _wdw, bool _bEnable)
    {
        if (!_bEnable)
        {
            // OnClose is sent before deactivation; DontRequireReceiver avoids an error when no
            // script handles it.
            _wdw.gameObject.SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
        }
        _wdw.gameObject.SetActive(_bEnable && wdwAllowOpen);

        //slightly delayed call for all open handling
        if (_bEnable)
        {
            // OnOpen is scheduled even when wdwAllowOpen kept the window inactive.
            StartCoroutine(callOnOpenLater(_wdw.gameObject));
        }
    }

    protected IEnumerator callOnOpenLater(GameObject _go)
    {
        yield return new WaitForSeconds(0.1f);
        _go.SendMessage("OnOpen", SendMessageOptions.DontRequireReceiver);

    }

    public void SetLabelText(EnumNGUIWindow _eElement, string _text)
    {
        SetLabelText(_eElement, _text, false);
    }

    public void SetLabelText(EnumNGUIWindow _eElement, string _text, bool _bLocalize)
    {

        Transform t = wdwDireferences.ContainsKey(_eElement) ? wdwDireferences[_eElement] : null;

        if (t == null)
        {
            return;
        }
            
        // Null or empty text hides the element and returns before the label is touched; other text
        // shows it only while opening is allowed.
        t.gameObject.SetActive((_text != null && _text.Length > 0) && wdwAllowOpen);
        if (_text == null || _text.Length == 0)
        {
            return;
        }
        // The UILabel must sit on the registered transform itself; without one the element is only
        // shown or hidden.
        UILabel l = t.GetComponent<UILabel>();
        if (l)
        {

            if (_text != null)
            {
                // With _bLocalize, _text is treated as a key for Localization.Get.
                l.text = _bLocalize ? Localization.Get(_text) : _text;
            }
            else
            {
                l.text = string.Empty;
            }
        }
    }
}
