// The keypad's window, which GUIWindowManager opens by its id: the NGUI window Keypad.
public class KeypadWindow
{
	public static readonly string ID = EnumNGUIWindow.Keypad.ToString();
}
