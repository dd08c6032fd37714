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
}
