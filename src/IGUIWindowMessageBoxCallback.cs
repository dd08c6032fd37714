/// <summary>
/// Callback run when the message box OK button is pressed.
/// </summary>
public interface IGUIWindowMessageBoxCallback
{
    void GUIWindowMessageBox_OnOkPressed();
}
