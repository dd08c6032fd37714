// Stand-in for the UI plug-in: UISlider, a value from 0 to 1 in steps.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value;
	public int numberOfSteps;
}
