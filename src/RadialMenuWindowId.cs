/// <summary>
/// The window id of the radial context menu.
/// </summary>
public static class RadialMenuWindowId
{
	public static string ID = EnumNGUIWindow.RadialMenu.ToString();
}
