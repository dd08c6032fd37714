// Stand-in for the engine's image effect SunShafts, a part of the camera's rendering: it keeps its sun and colour and draws nothing.
using UnityEngine;

public class SunShafts : MonoBehaviour
{
	public Transform sunTransform;

	public Color sunColor = Color.white;
}
