using System.Collections.Generic;

// A pool of at most maxCount objects; Alloc gives null when all of them are in use.
public class MemoryPooledObject<T> where T : class, IMemoryPoolableObject, new()
{
	private int maxCount;
	private int created;
	private List<T> free = new List<T>();

	public string GetDebugInfo()
	{
		return (this.created - this.free.Count) + "/" + this.created;
	}

	public MemoryPooledObject(int _maxCount)
	{
		this.maxCount = _maxCount;
	}

	public T Alloc(bool _bReset)
	{
		T item;
		if (this.free.Count > 0)
		{
			item = this.free[this.free.Count - 1];
			this.free.RemoveAt(this.free.Count - 1);
		}
		else if (this.created < this.maxCount)
		{
			item = new T();
			this.created++;
		}
		else
		{
			return null;
		}
		if (_bReset)
		{
			item.Reset();
		}
		return item;
	}

	// Alloc for callers on more than one thread.
	public T AllocSync(bool _bReset)
	{
		lock (this.free)
		{
			return this.Alloc(_bReset);
		}
	}

	public void Free(T _item)
	{
		this.free.Add(_item);
	}

	public void FreeSync(T _item)
	{
		lock (this.free)
		{
			this.Free(_item);
		}
	}
}
