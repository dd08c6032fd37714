/// <summary>
/// Callback run after the window loop has finished.
/// </summary>
public interface IGUIWindowAfterLoopCallback
{
    void OnAfterWindowLoop();
}
