// Stand-in for the UI plug-in: UICheckbox, a box that is checked or not.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}
