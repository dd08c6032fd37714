/// <summary>
/// The player's window of the game's own GUI, kept under its name; the character window (NGUI) shows
/// the player.
/// </summary>
public class PlayerWindow : GuiWindow
{
	public static string WindowName = typeof(PlayerWindow).Name;

	public PlayerWindow(GameManager _gameManager) : base(PlayerWindow.WindowName)
	{
	}
}
