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
		private Dictionary<string, Coroutine> invokes;

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			Coroutine c = new Coroutine(_routine);
			this.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>
		/// Calls the method of that name after _time seconds and then every _repeatRate seconds.
		/// </summary>
		public void InvokeRepeating(string _methodName, float _time, float _repeatRate)
		{
			this.CancelInvoke(_methodName);
			if (this.invokes == null)
			{
				this.invokes = new Dictionary<string, Coroutine>();
			}
			this.invokes[_methodName] = this.StartCoroutine(this.repeat(_methodName, _time, _repeatRate));
		}

		private IEnumerator repeat(string _methodName, float _time, float _repeatRate)
		{
			yield return new WaitForSeconds(_time);
			while (true)
			{
				PlayerLoop.Call(this, _methodName);
				yield return new WaitForSeconds(_repeatRate);
			}
		}

		public void CancelInvoke(string _methodName)
		{
			Coroutine c;
			if (this.invokes != null && this.invokes.TryGetValue(_methodName, out c))
			{
				c.done = true;
				this.invokes.Remove(_methodName);
			}
		}

		public bool IsInvoking(string _methodName)
		{
			return this.invokes != null && this.invokes.ContainsKey(_methodName);
		}

		// Stops the coroutines started by that name; nothing here starts one by name.
		public void StopCoroutine(string _methodName)
		{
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
