/// <summary>
/// Tells a listener when the window manager turns the mouse on or off.
/// </summary>
public interface IGUIWindowManagerEnableMouseCallback
{
    void OnGUIWindowManagerMouseEnabled(bool _bEnabled);
}
