using System.Collections.Generic;

/// <summary>
/// Keeps freed objects for reuse; Allocate hands out a kept one or a new one. The callers lock it.
/// </summary>
public class DynamicObjectPool<T> where T : new()
{
	public DynamicObjectPool(int _initialSize)
	{
		this.free = new Stack<T>(_initialSize);
	}

	public T Allocate()
	{
		return (this.free.Count > 0) ? this.free.Pop() : new T();
	}

	public void Free(T _obj)
	{
		this.free.Push(_obj);
	}

	private Stack<T> free;
}
