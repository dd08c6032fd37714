// Stand-in for the UI plug-in: UILocalize, the localization key of its label.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
}
