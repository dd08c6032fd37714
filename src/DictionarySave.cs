using System.Collections.Generic;

// A dictionary whose indexer gives the default value for a missing key instead of throwing.
public class DictionarySave<TKey, TValue> : Dictionary<TKey, TValue>
{
	public new TValue this[TKey _key]
	{
		get
		{
			TValue value;
			this.TryGetValue(_key, out value);
			return value;
		}
		set
		{
			base[_key] = value;
		}
	}

	private List<TKey> markedToRemove = new List<TKey>();

	/// <summary>
	/// Notes a key to remove while the dictionary is walked; RemoveAllMarked removes them after.
	/// </summary>
	public void MarkToRemove(TKey _key)
	{
		this.markedToRemove.Add(_key);
	}

	/// <summary>
	/// Hands each key marked to the action, which removes it, and forgets the marks.
	/// </summary>
	public void RemoveAllMarked(System.Action<TKey> _removeAction)
	{
		for (int i = 0; i < this.markedToRemove.Count; i++)
		{
			_removeAction(this.markedToRemove[i]);
		}
		this.markedToRemove.Clear();
	}
}
