/*
 * Callers fill in the texts, progress and cancel callback; opening the window only writes the two
 * texts to the log, and each Update checks for Escape, which closes the window and then calls the
 * callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Shown while connecting: a text, a smaller text, a progress (below 0: unknown) and what ESC does.
/// </summary>
public class ConnectingWindow : GuiWindow
{
	public static string ID = typeof(ConnectingWindow).Name;

	private string text = string.Empty;

	private string subText = string.Empty;

	private float progress;

	/// <summary>
	/// Stays null until SetCancelCallback is called; while null, Escape does nothing.
	/// </summary>
	private Action cancelCallback;

	public ConnectingWindow() : base(ConnectingWindow.ID)
	{
	}

	public void SetText(string _text)
	{
		this.text = _text;
	}

	public void SetSubText(string _text)
	{
		this.subText = _text;
	}

	public void SetProgress(float _progress)
	{
		this.progress = _progress;
	}

	public void SetCancelCallback(Action _callback)
	{
		this.cancelCallback = _callback;
	}

	public override void OnOpen()
	{
		Log.Out(this.text + " " + this.subText);
	}

	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && this.cancelCallback != null)
		{
			this.windowManager.Close(this);
			this.cancelCallback();
		}
	}
}
