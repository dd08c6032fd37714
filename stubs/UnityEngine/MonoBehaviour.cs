// Stand-in for the engine: a script component; the frame loop calls its messages by reflection.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			Coroutine c = new Coroutine(_routine);
			this.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in this.coroutines)
			{
				c.done = true;
			}
			this.coroutines.Clear();
		}
	}
}
