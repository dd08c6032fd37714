// Stand-in for the engine: a running coroutine and what it waits for.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool keepWaiting
		{
			get { return false; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		private IEnumerator routine;
		private object waitFor;
		internal bool done;

		internal Coroutine(IEnumerator _routine)
		{
			this.routine = _routine;
		}

		internal override bool keepWaiting
		{
			get { return !this.done; }
		}

		/// <summary>
		/// Runs the routine to its next yield unless what it waits for is still pending.
		/// </summary>
		internal void Step()
		{
			if (this.done)
			{
				return;
			}
			YieldInstruction y = this.waitFor as YieldInstruction;
			if (y != null && y.keepWaiting)
			{
				return;
			}
			try
			{
				if (!this.routine.MoveNext())
				{
					this.done = true;
					return;
				}
				this.waitFor = this.routine.Current;
				if (this.waitFor is IEnumerator)
				{
					Coroutine inner = new Coroutine((IEnumerator)this.waitFor);
					inner.Step();
					this.waitFor = inner;
					PlayerLoop.AddLooseCoroutine(inner);
				}
			}
			catch (System.Exception e)
			{
				this.done = true;
				Debug.LogError(e.ToString());
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		private float until;

		public WaitForSeconds(float _seconds)
		{
			this.until = Time.time + _seconds;
		}

		internal override bool keepWaiting
		{
			get { return Time.time < this.until; }
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
