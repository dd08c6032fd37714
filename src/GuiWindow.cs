using UnityEngine;

/// <summary>
/// A window of the game's own GUI, kept by GUIWindowManager under its id.
/// </summary>
public class GuiWindow
{
	public string Id;

	public bool isModal;

	public GUIWindowManager windowManager;

	public Rect m_WinPosition;

	public bool bIsWindowOpen;

	// Whether a text field of the window has the keyboard.
	public bool isInputActive;

	public GuiWindow(string _id)
	{
		this.Id = _id;
	}

	public GuiWindow(string _id, Rect _rect) : this(_id)
	{
		this.m_WinPosition = _rect;
	}

	public GuiWindow(string _id, Rect _rect, bool _bDrawBackground) : this(_id, _rect)
	{
	}

	/// <summary>
	/// A window of the size given, in the middle of the screen.
	/// </summary>
	public GuiWindow(string _id, int _width, int _height, bool _hasCaption) : this(_id, new Rect((Screen.width - _width) / 2, (Screen.height - _height) / 2, _width, _height))
	{
	}

	public bool IsOpen
	{
		get { return this.windowManager.IsWindowOpen(this.Id); }
		set
		{
			if (value)
			{
				this.windowManager.Open(this, this.isModal);
			}
			else
			{
				this.windowManager.Close(this);
			}
		}
	}

	/// <summary>
	/// GUIWindowManager opens and closes a window through these.
	/// </summary>
	public virtual void Open()
	{
		this.OnOpen();
	}

	public virtual void Close()
	{
		this.OnClose();
	}

	public void SetPosition(float _x, float _y)
	{
		this.m_WinPosition = new Rect(_x, _y, this.m_WinPosition.width, this.m_WinPosition.height);
	}

	public virtual void OnOpen()
	{
		this.InitializeWindow();
	}

	public virtual void OnClose()
	{
		this.CleanupWindow();
	}

	/// <summary>
	/// Fills the window as it opens; CleanupWindow empties it as it closes.
	/// </summary>
	public virtual void InitializeWindow()
	{
	}

	public virtual void CleanupWindow()
	{
	}

	/// <summary>
	/// The window has become the one that takes the input.
	/// </summary>
	public virtual void OnActivated()
	{
	}

	/// <summary>
	/// Draws the window in the engine's GUI pass; _inputActive is false while a modal window above it takes the input.
	/// </summary>
	public virtual void DrawWindow(bool _inputActive)
	{
		this.DrawWindowContents(_inputActive);
	}

	/// <summary>
	/// Draws the window with its corner at the position, as its owner lays it out.
	/// </summary>
	public void DrawAtPosition(float _x, float _y)
	{
		this.SetPosition(_x, _y);
		this.DrawWindow(true);
	}

	public virtual void DrawWindowContents(bool _inputActive)
	{
		this.DrawContent(_inputActive);
	}

	public virtual void DrawContent(bool _inputActive)
	{
	}

	public bool DrawButton(string _text, params GUILayoutOption[] _options)
	{
		return GUILayout.Button(_text, _options);
	}

	/// <summary>
	/// A check box: the value it shows, or the other one when it is clicked.
	/// </summary>
	public bool DrawButton(bool _value, string _text, params GUILayoutOption[] _options)
	{
		return GUILayout.Toggle(_value, _text, _options);
	}

	public bool DrawButton(Rect _rect, string _text)
	{
		return GUI.Button(_rect, _text);
	}

	public bool DrawToggle(Rect _rect, bool _value, string _text)
	{
		return GUI.Toggle(_rect, _value, _text);
	}

	/// <summary>
	/// The window takes the size given, in the middle of the screen.
	/// </summary>
	public void SetSizeCentered(float _width, float _height)
	{
		this.m_WinPosition = new Rect((Screen.width - _width) / 2f, (Screen.height - _height) / 2f, _width, _height);
	}

	/// <summary>
	/// Sizes the window to what it holds, as it opens.
	/// </summary>
	public virtual void UpdateSize()
	{
	}

	/// <summary>
	/// Runs each frame while the window is open.
	/// </summary>
	public virtual void Update()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public bool CreateButton(string _text)
	{
		return GUILayout.Button(_text);
	}

	/// <summary>
	/// Runs each frame while the window is open, after Update: a window's countdown.
	/// </summary>
	public virtual void UpdateTimer()
	{
	}
}
