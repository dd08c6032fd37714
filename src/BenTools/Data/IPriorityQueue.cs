/*
 * A non-generic priority queue that is also a cloneable list, with push, pop, peek and an
 * index-based update.
 */
using System;
using System.Collections;

namespace BenTools.Data {
	public interface IPriorityQueue: ICloneable, IList, ICollection, IEnumerable
	{
		int Push(object O);
		object Pop();
		object Peek();
		void Update(int i);
	}
}
