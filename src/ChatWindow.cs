/*
 * Connects the chat panel to the window manager. Opening shows the full chat panel and focuses its
 * input. Closing hides everything except the message text. Pressing Escape while the window is
 * open closes it.
 */
using UnityEngine;

public class ChatWindow : GuiWindow
{
	public static string WindowName = typeof(ChatWindow).Name;

	private GameManager gameManager;

	private int timeCount;

	private string lastName;

	private NGuiWindowChat window;

	public ChatWindow(GameManager _gm)
		: base(WindowName, 0, 0, _hasCaption: false)
	{
		gameManager = _gm;
		// The chat panel is looked up once in the loaded scene. OnOpen and OnClose then use it
		// directly.
		window = Object.FindObjectOfType(typeof(NGuiWindowChat)) as NGuiWindowChat;
	}

	public virtual void OnGUI(bool _inputActive)
	{
	}

	public virtual void Update()
	{
		if (Event.current != null && Event.current.isKey && Event.current.keyCode == KeyCode.Escape)
		{
			windowManager.Close(this);
		}
	}

	public override void OnOpen()
	{
		window.ShowAll();
		window.chatInput.isSelected = true;
		base.OnOpen();
	}

	public override void OnClose()
	{
		window.HideAllButText();
		base.OnClose();
	}
}
