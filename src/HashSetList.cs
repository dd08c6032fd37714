/*
 * Keeps a hash set and a list of the same values in step, giving fast membership tests and ordered
 * iteration.
 */
using System.Collections.Generic;

public class HashSetList<T>
{
	public HashSet<T> hashSet = new HashSet<T>();
	public List<T> list = new List<T>();

	public void Add(T _value)
	{
		list.Add(_value);
		hashSet.Add(_value);
	}

	public void Remove(T _value)
	{
		list.Remove(_value);
		hashSet.Remove(_value);
	}

	public void Clear()
	{
		list.Clear();
		hashSet.Clear();
	}
}
