// Stand-in for the UI plug-in: EventDelegate, a callback in a widget's list of listeners.
using System.Collections.Generic;

/// <summary>
/// Keeps callbacks in listener lists; Add here appends a callback already listed, unlike NGUI,
/// which skips it.
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	private Callback callback;

	public EventDelegate(Callback _call)
	{
		this.callback = _call;
	}

	public static void Add(List<EventDelegate> _list, Callback _callback)
	{
		_list.Add(new EventDelegate(_callback));
	}

	public static bool Remove(List<EventDelegate> _list, Callback _callback)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i].callback == _callback)
			{
				_list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static void Execute(List<EventDelegate> _list)
	{
		foreach (EventDelegate del in _list.ToArray())
		{
			del.callback();
		}
	}
}
