// Stand-in for the UI plug-in: UIInput, a text field; text and value are the same text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
	public bool isSelected;

	public string text
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
