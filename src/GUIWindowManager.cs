using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game's own windows by id and opens and closes them; an id it does not keep names a
/// window of NGUIWindowManager, which it passes on.
/// </summary>
public class GUIWindowManager : MonoBehaviour
{
	private Dictionary<string, GuiWindow> windows = new Dictionary<string, GuiWindow>();

	private List<GuiWindow> openWindows = new List<GuiWindow>();

	protected void Awake()
	{
		this.Add(new ErrorDialogWindow());
		this.Add(new ConnectingWindow());
	}

	private void Add(GuiWindow _window)
	{
		_window.windowManager = this;
		this.windows[_window.Id] = _window;
	}

	protected void Update()
	{
		foreach (GuiWindow window in this.openWindows.ToArray())
		{
			window.Update();
		}
	}

	protected void OnGUI()
	{
		bool modalOpen = this.IsModalWindowOpen();
		foreach (GuiWindow window in this.openWindows.ToArray())
		{
			window.DrawWindow(!modalOpen || window.isModal);
		}
	}

	public GuiWindow GetWindow(string _id)
	{
		GuiWindow window;
		this.windows.TryGetValue(_id, out window);
		return window;
	}

	/// <summary>
	/// A modal window takes the input until it closes.
	/// </summary>
	public void Open(GuiWindow _window, bool _bModal)
	{
		_window.isModal = _bModal;
		if (!this.openWindows.Contains(_window))
		{
			this.openWindows.Add(_window);
		}
		_window.OnOpen();
		_window.OnActivated();
	}

	public void Open(string _id, bool _bModal)
	{
		GuiWindow window = this.GetWindow(_id);
		if (window != null)
		{
			this.Open(window, _bModal);
			return;
		}
		NGUIWindowManager.Instance.Open((EnumNGUIWindow)Enum.Parse(typeof(EnumNGUIWindow), _id));
	}

	public void Close(string _id)
	{
		GuiWindow window = this.GetWindow(_id);
		if (window == null)
		{
			NGUIWindowManager.Instance.Close((EnumNGUIWindow)Enum.Parse(typeof(EnumNGUIWindow), _id));
			return;
		}
		this.Close(window);
	}

	public void Close(GuiWindow _window)
	{
		if (this.openWindows.Remove(_window))
		{
			_window.OnClose();
		}
	}

	/// <summary>
	/// Opens the window if it is closed, closes it if it is open.
	/// </summary>
	public void SwitchVisible(string _id)
	{
		if (this.IsWindowOpen(_id))
		{
			this.Close(_id);
		}
		else
		{
			this.Open(_id, false);
		}
	}

	public bool IsWindowOpen(string _id)
	{
		foreach (GuiWindow window in this.openWindows)
		{
			if (window.Id == _id)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsModalWindowOpen()
	{
		foreach (GuiWindow window in this.openWindows)
		{
			if (window.isModal)
			{
				return true;
			}
		}
		return false;
	}
}
