// Stand-in for the engine: a camera; it draws nothing, keeps its colour and clear flags, and maps between the screen and the world at its place looking ahead.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;

		public CameraClearFlags clearFlags;

		/// <summary>
		/// The first camera tagged MainCamera, if one is on.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Every point on the screen looks straight ahead from the camera's place.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 _position)
		{
			return new Ray(this.transform.position, this.transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 _position)
		{
			return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		}
	}
}
