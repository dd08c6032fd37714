/// <summary>
/// The crafting window of the game's own GUI, kept under its name; the crafting window (NGUI,
/// CraftingWindow) crafts.
/// </summary>
public class CraftingWindow2 : GuiWindow
{
	public static string WindowName = typeof(CraftingWindow2).Name;

	public CraftingWindow2(GameManager _gameManager) : base(CraftingWindow2.WindowName)
	{
	}
}
