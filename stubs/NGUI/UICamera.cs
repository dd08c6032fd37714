// Stand-in for the UI plug-in: UICamera, which hands mouse and touch events to the UI; no touch or hover takes place.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// -1, -2 and -3 are the left, right and middle mouse buttons.
	/// </summary>
	public static int currentTouchID = -1;

	public static GameObject hoveredObject;
	public static GameObject selectedObject;
}
