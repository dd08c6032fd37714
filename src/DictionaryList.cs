/*
 * Keeps a dictionary and a list of the same values in step, giving lookup by key and iteration in
 * insertion order.
 */
using System.Collections.Generic;

public class DictionaryList<T, S>
{
	public Dictionary<T, S> dict = new Dictionary<T, S>();
	public List<S> list = new List<S>();

	public void Add(T _key, S _value)
	{
		list.Add(_value);
		dict.Add(_key, _value);
	}

	public void Remove(T _key)
	{
		list.Remove(dict[_key]);
		dict.Remove(_key);
	}

	public void Clear()
	{
		list.Clear();
		dict.Clear();
	}
}
