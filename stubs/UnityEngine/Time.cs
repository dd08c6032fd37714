// Stand-in for the engine: frame time on a real clock, or a fixed step a frame in capture mode.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static Stopwatch clock = Stopwatch.StartNew();
		internal static float frameStart;
		internal static float levelLoadTime;

		public static float deltaTime;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		/// <summary>
		/// The engine's capture mode: when set, each frame moves the game's time on by 1/captureFramerate
		/// of a second, however long the frame really took.
		/// </summary>
		public static int captureFramerate;

		public static float time
		{
			get { return Time.frameStart; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Time.clock.Elapsed.TotalSeconds; }
		}

		public static float timeSinceLevelLoad
		{
			get { return Time.frameStart - Time.levelLoadTime; }
		}
	}
}
