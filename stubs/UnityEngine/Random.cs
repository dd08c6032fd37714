// Stand-in for the engine: Random, its shared random number source.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random rnd = new System.Random();

		// 0 to 1, both included.
		public static float value
		{
			get { return Random.rnd.Next(16777217) / 16777216f; }
		}

		// The maximum is excluded; with _max below _min the result lies in (_max, _min].
		public static int Range(int _min, int _max)
		{
			if (_min > _max)
			{
				return _min - Random.rnd.Next(_min - _max);
			}
			return _min < _max ? Random.rnd.Next(_min, _max) : _min;
		}

		// Both ends included.
		public static float Range(float _min, float _max)
		{
			return _min + (_max - _min) * Random.value;
		}
	}
}
