/// <summary>
/// Value type bundling a command's text, icon string and enabled flag, all set by its constructor.
/// </summary>
public struct EntityActivationCommand
{
    public string text;
    public string icon;
    public bool enabled;

    public EntityActivationCommand(string _text, string _icon, bool _enabled)
    {
        text = _text;
        icon = _icon;
        enabled = _enabled;
    }
}
