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
			window.UpdateTimer();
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

	public T GetWindow<T>(string _id) where T : GuiWindow
	{
		return (T)this.GetWindow(_id);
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
		_window.bIsWindowOpen = true;
		_window.UpdateSize();
		_window.Open();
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
			_window.bIsWindowOpen = false;
			_window.Close();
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

	public void Add(string _id, GuiWindow _window)
	{
		_window.windowManager = this;
		this.windows[_id] = _window;
	}

	/// <summary>
	/// Puts every window in the middle of a screen of the size given.
	/// </summary>
	public void RecenterAllWindows(int _width, int _height)
	{
		foreach (GuiWindow window in this.windows.Values)
		{
			window.SetPosition((_width - window.m_WinPosition.width) / 2f, (_height - window.m_WinPosition.height) / 2f);
		}
	}

	/// <summary>
	/// Closes every open window; false when none was open.
	/// </summary>
	public bool CloseAllOpenWindows()
	{
		if (this.openWindows.Count == 0)
		{
			return false;
		}
		foreach (GuiWindow window in this.openWindows.ToArray())
		{
			this.Close(window);
		}
		return true;
	}

	/// <summary>
	/// Shows the bag window with the local player's bag in its grid.
	/// </summary>
	public void OpenBag(bool _bKeyboardOpening)
	{
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Bag);
		EntityPlayerLocal player = ((GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager))).World.GetLocalPlayer();
		if (player != null)
		{
			NGUIWindowManager.Instance.NGuiUpperBackpack.GetComponent<NGuiInvGrid>().SetContent(player.bag.GetSlots());
		}
	}

	/// <summary>
	/// Hides the bag window; what its grid holds is the local player's bag, which it holds again after a recipe's choice gave it a copy.
	/// </summary>
	public void CloseBag()
	{
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Bag);
		EntityPlayerLocal player = ((GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager))).World.GetLocalPlayer();
		if (player != null)
		{
			InventoryField[] items = NGUIWindowManager.Instance.NGuiUpperBackpack.GetComponent<NGuiInvGrid>().GetItemStack();
			Array.Copy(items, player.bag.GetSlots(), Math.Min(items.Length, player.bag.GetSlots().Length));
			NGUIWindowManager.Instance.NGuiUpperBackpack.GetComponent<NGuiInvGrid>().SetContent(player.bag.GetSlots());
		}
	}
}
