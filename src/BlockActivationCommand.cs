/// <summary>
/// One activation entry: its label text, icon name and whether it is enabled, copied by value as a
/// struct.
/// </summary>
public struct BlockActivationCommand
{
	public BlockActivationCommand(string _text, string _icon, bool _enabled)
	{
		this.text = _text;
		this.icon = _icon;
		this.enabled = _enabled;
	}

	public string text;

	public string icon;

	public bool enabled;
}
