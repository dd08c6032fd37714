/// <summary>
/// A message box that tells of an error: a title and a text.
/// </summary>
public class ErrorDialogWindow : GuiWindow
{
	public static string ID = typeof(ErrorDialogWindow).Name;

	public string Title = string.Empty;

	public string Text = string.Empty;

	public ErrorDialogWindow() : base(ErrorDialogWindow.ID)
	{
	}

	public override void OnOpen()
	{
		Log.Error(this.Title + " " + this.Text);
	}
}
