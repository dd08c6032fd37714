// Stand-in for the engine: keys, mouse and axes; nothing is pressed unless a test puts it in the lists.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static List<KeyCode> keysHeld = new List<KeyCode>();
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static List<KeyCode> keysUp = new List<KeyCode>();
		public static Vector3 mousePosition = Vector3.zero;

		public static bool anyKeyDown
		{
			get { return Input.keysDown.Count > 0; }
		}

		public static bool GetKey(KeyCode _key)
		{
			return Input.keysHeld.Contains(_key);
		}

		public static bool GetKeyDown(KeyCode _key)
		{
			return Input.keysDown.Contains(_key);
		}

		public static bool GetKeyUp(KeyCode _key)
		{
			return Input.keysUp.Contains(_key);
		}

		public static bool GetMouseButton(int _button)
		{
			return Input.keysHeld.Contains(KeyCode.Mouse0 + _button);
		}

		public static float GetAxis(string _axisName)
		{
			return 0f;
		}
	}
}
