using UnityEngine;

/// <summary>
/// A window of the game's own GUI, kept by GUIWindowManager under its id.
/// </summary>
public class GuiWindow
{
	public string Id;

	public bool isModal;

	public GUIWindowManager windowManager;

	public Rect windowRect;

	public GuiWindow(string _id)
	{
		this.Id = _id;
	}

	public GuiWindow(string _id, Rect _rect) : this(_id)
	{
		this.windowRect = _rect;
	}

	/// <summary>
	/// A window of the size given, in the middle of the screen.
	/// </summary>
	public GuiWindow(string _id, int _width, int _height, bool _hasCaption) : this(_id, new Rect((float)((Screen.width - _width) / 2), (float)((Screen.height - _height) / 2), (float)_width, (float)_height))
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

	public virtual void DrawWindowContents(bool _inputActive)
	{
	}

	/// <summary>
	/// Runs each frame while the window is open.
	/// </summary>
	public virtual void Update()
	{
	}
}
