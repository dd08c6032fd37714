// Stand-in for the engine's legacy networking: a peer of the game; only this process (index 0) exists.
namespace UnityEngine
{
	public struct NetworkPlayer
	{
		private int index;

		public NetworkPlayer(int _index)
		{
			this.index = _index;
		}

		public string guid
		{
			get { return this.index.ToString(); }
		}

		public static bool operator ==(NetworkPlayer _a, NetworkPlayer _b)
		{
			return _a.index == _b.index;
		}

		public static bool operator !=(NetworkPlayer _a, NetworkPlayer _b)
		{
			return _a.index != _b.index;
		}

		public override bool Equals(object _o)
		{
			return _o is NetworkPlayer && (NetworkPlayer)_o == this;
		}

		public override int GetHashCode()
		{
			return this.index;
		}

		public override string ToString()
		{
			return this.index.ToString();
		}
	}
}
