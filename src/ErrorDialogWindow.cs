/// <summary>
/// A message box that tells of an error: a title and a text.
/// </summary>
public class ErrorDialogWindow : GuiWindow
{
	public static string ID = typeof(ErrorDialogWindow).Name;

	public string Title = string.Empty;

	public string Text = string.Empty;

	private IGUIWindowMessageBoxCallback callback;

	public ErrorDialogWindow() : base(ErrorDialogWindow.ID)
	{
	}

	/// <summary>
	/// The callback is told when Ok closes the dialog.
	/// </summary>
	public ErrorDialogWindow(IGUIWindowMessageBoxCallback _callback) : this()
	{
		this.callback = _callback;
	}

	public override void DrawContent(bool _inputActive)
	{
		if (this.CreateButton("Ok"))
		{
			this.windowManager.Close(this);
			if (this.callback != null)
			{
				this.callback.GUIWindowMessageBox_OnOkPressed();
			}
		}
	}

	public override void OnOpen()
	{
		Log.Error(this.Title + " " + this.Text);
	}
}
