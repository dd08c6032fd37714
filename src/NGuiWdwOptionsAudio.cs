/*
 * Binds the audio options window's five volume sliders and its voice-chat checkbox to GamePrefs.
 * Awake caches the widgets by child name, makes the sliders continuous and subscribes the change
 * handlers; OnDestroy unsubscribes the same handlers. OnEnable loads the stored prefs into the
 * widgets. Each handler writes its value straight into GamePrefs and then redraws all labels from
 * GamePrefs, so changes apply live, and the OK button only navigates back to the options selection
 * window. The overall slider also sets AudioListener.volume as it moves.
 */
using System;
using UnityEngine;

public class NGuiWdwOptionsAudio : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;
    private Transform btnOk;
    private UISlider sliderOverallAudio;
    private UISlider sliderAmbientAudio;
    private UISlider sliderMusicAudio;
    private UISlider sliderMicAudio;
    private UISlider sliderVoiceAudio;
    private UILabel lblOverallValue;
    private UILabel lblAmbientValue;
    private UILabel lblMusicValue;
    private UILabel lblMicValue;
    private UILabel lblVoiceValue;
    private UICheckbox cbxEnableVoiceChat;

    protected void Awake()
    {
        this.windowManager = (GUIWindowManager) UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsAudio);
        // The lookups below are not checked for null, so every named child must exist in the
        // window with exactly this spelling.
        this.btnOk = window.Find("btnOk").transform;
        if ((UnityEngine.Object) this.btnOk != (UnityEngine.Object) null)
            this.btnOk.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        // The child names must match the scene hierarchy exactly, including spellings such as
        // lblOveralValue and sldAmbienceVol.
        this.lblOverallValue = window.Find("lblOveralValue").GetComponent<UILabel>();
        this.lblAmbientValue = window.Find("lblAmbienceValue").GetComponent<UILabel>();
        this.lblMusicValue = window.Find("lblMusicValue").GetComponent<UILabel>();
        this.lblMicValue = window.Find("lblMicValue").GetComponent<UILabel>();
        this.lblVoiceValue = window.Find("lblVoiceValue").GetComponent<UILabel>();
        this.sliderOverallAudio = window.Find("sldOverallVol").GetComponent<UISlider>();
        // In NGUI a numberOfSteps of 0 makes the slider continuous, so the volume can take any
        // value from 0 to 1.
        this.sliderOverallAudio.numberOfSteps = 0;
        this.sliderAmbientAudio = window.Find("sldAmbienceVol").GetComponent<UISlider>();
        this.sliderAmbientAudio.numberOfSteps = 0;
        this.sliderMusicAudio = window.Find("sldMusicVol").GetComponent<UISlider>();
        this.sliderMusicAudio.numberOfSteps = 0;
        this.sliderMicAudio = window.Find("sldMicVol").GetComponent<UISlider>();
        this.sliderMicAudio.numberOfSteps = 0;
        this.sliderVoiceAudio = window.Find("sldVoiceVol").GetComponent<UISlider>();
        this.sliderVoiceAudio.numberOfSteps = 0;
        this.cbxEnableVoiceChat = window.Find("cbxEnableVoiceChat").GetComponent<UICheckbox>();
        // Adds each handler to the slider's NGUI onChange list; OnDestroy removes them with
        // delegates for the same target and method.
        EventDelegate.Add(this.sliderOverallAudio.onChange, new EventDelegate.Callback(this.OnSliderOverallAudioChange));
        EventDelegate.Add(this.sliderAmbientAudio.onChange, new EventDelegate.Callback(this.OnSliderAmbientAudioChange));
        EventDelegate.Add(this.sliderMusicAudio.onChange, new EventDelegate.Callback(this.OnSliderMusicAudioChange));
        EventDelegate.Add(this.sliderMicAudio.onChange, new EventDelegate.Callback(this.OnSliderMicAudioChange));
        EventDelegate.Add(this.sliderVoiceAudio.onChange, new EventDelegate.Callback(this.OnSliderVoiceAudioChange));
        this.cbxEnableVoiceChat.onStateChange += new UICheckbox.OnStateChange(this.OnVoiceChatEnableChange);
    }

    protected void OnDestroy()
    {
        // The new delegates match the ones added in Awake because they point to the same method on
        // the same object, so removal works without keeping references.
        EventDelegate.Remove(this.sliderOverallAudio.onChange, new EventDelegate.Callback(this.OnSliderOverallAudioChange));
        EventDelegate.Remove(this.sliderAmbientAudio.onChange, new EventDelegate.Callback(this.OnSliderAmbientAudioChange));
        EventDelegate.Remove(this.sliderMusicAudio.onChange, new EventDelegate.Callback(this.OnSliderMusicAudioChange));
        EventDelegate.Remove(this.sliderMicAudio.onChange, new EventDelegate.Callback(this.OnSliderMicAudioChange));
        EventDelegate.Remove(this.sliderVoiceAudio.onChange, new EventDelegate.Callback(this.OnSliderVoiceAudioChange));
        this.cbxEnableVoiceChat.onStateChange -= new UICheckbox.OnStateChange(this.OnVoiceChatEnableChange);
    }

    protected void OnEnable()
    {
        // Labels are drawn from the stored prefs first, so they are correct whether or not
        // assigning the slider values below raises onChange.
        this.UpdateLabels();
        this.sliderOverallAudio.value = GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel);
        this.sliderAmbientAudio.value = GamePrefs.GetFloat(EnumGamePrefs.OptionsAmbientVolumeLevel);
        this.sliderMusicAudio.value = GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel);
        this.sliderMicAudio.value = GamePrefs.GetFloat(EnumGamePrefs.OptionsMicVolumeLevel);
        this.sliderVoiceAudio.value = GamePrefs.GetFloat(EnumGamePrefs.OptionsVoiceVolumeLevel);
        // The checkbox state also comes from GamePrefs, which keeps it in step with the stored
        // voice-chat setting each time the window is enabled.
        this.cbxEnableVoiceChat.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsVoiceChatEnabled);
    }

    protected void OnSliderAmbientAudioChange()
    {
        // UIProgressBar.current is the slider that raised the event, so this read is valid only
        // inside an NGUI change callback.
        GamePrefs.Set(EnumGamePrefs.OptionsAmbientVolumeLevel, UIProgressBar.current.value);
        this.UpdateLabels();
    }

    protected void OnSliderMusicAudioChange()
    {
        // Same pattern as the other sliders: store the 0 to 1 value in GamePrefs, then refresh
        // every label.
        GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, UIProgressBar.current.value);
        this.UpdateLabels();
    }

    protected void OnSliderOverallAudioChange()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, UIProgressBar.current.value);
        this.UpdateLabels();
        // The listener volume is read back from GamePrefs and capped at 1 with Math.Min; a stored
        // 1.2 would give 1, while values at or below 1 pass through unchanged.
        AudioListener.volume = Math.Min(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel), 1f);
    }

    protected void OnSliderMicAudioChange()
    {
        // The mic level is only stored and shown here; nothing in this window applies it to an
        // audio source.
        GamePrefs.Set(EnumGamePrefs.OptionsMicVolumeLevel, UIProgressBar.current.value);
        this.UpdateLabels();
    }

    protected void OnSliderVoiceAudioChange()
    {
        GamePrefs.Set(EnumGamePrefs.OptionsVoiceVolumeLevel, UIProgressBar.current.value);
        this.UpdateLabels();
    }

    protected void OnVoiceChatEnableChange(bool _isChecked)
    {
        // The new checkbox state is stored before UpdateLabels runs, so the isChecked value
        // written there equals the one just set.
        GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, _isChecked);
        this.UpdateLabels();
    }

    private void UpdateLabels()
    {
        // Each label shows its fraction times 100, truncated by the int cast: 0.257 gives "25%"
        // and 1.0 gives "100%".
        this.lblAmbientValue.text = string.Format("{0}%", (object) (int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsAmbientVolumeLevel) * 100f));
        this.lblOverallValue.text = string.Format("{0}%", (object) (int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel) * 100f));
        this.lblMusicValue.text = string.Format("{0}%", (object) (int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel) * 100f));
        this.lblMicValue.text = string.Format("{0}%", (object) (int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsMicVolumeLevel) * 100f));
        this.lblVoiceValue.text = string.Format("{0}%", (object) (int) (GamePrefs.GetFloat(EnumGamePrefs.OptionsVoiceVolumeLevel) * 100f));
        // Re-applies the stored voice-chat flag so the checkbox always mirrors GamePrefs.
        this.cbxEnableVoiceChat.isChecked = GamePrefs.GetBool(EnumGamePrefs.OptionsVoiceChatEnabled);
    }

    private void OnBack()
    {
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // Only the OK button is handled; any other transform returns at once.
        if (!((UnityEngine.Object) _t == (UnityEngine.Object) this.btnOk))
            return;
        this.OnBack();
        // Values were already saved live by the handlers, so OK just closes this window and
        // reopens the options selection window.
        this.windowManager.Close(EnumNGUIWindow.OptionsAudio.ToString());
        this.windowManager.Open(EnumNGUIWindow.OptionsSelect.ToString(), true);
    }
}
