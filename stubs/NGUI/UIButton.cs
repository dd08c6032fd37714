// Stand-in for the UI plug-in: UIButton, a button that can be switched off.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
}
