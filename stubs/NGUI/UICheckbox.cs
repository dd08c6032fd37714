// Stand-in for the UI plug-in: UICheckbox, a box that is checked or not; checking one of a radio group unchecks the others.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool _state);

	public OnStateChange onStateChange;
	public Transform radioButtonRoot;

	private bool state;

	public bool isChecked
	{
		get { return this.state; }
		set
		{
			if (this.state == value)
			{
				return;
			}
			if (value && this.radioButtonRoot != null)
			{
				foreach (UICheckbox other in this.radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>())
				{
					if (other != this && other.radioButtonRoot == this.radioButtonRoot)
					{
						other.isChecked = false;
					}
				}
			}
			this.state = value;
			if (this.onStateChange != null)
			{
				this.onStateChange(value);
			}
		}
	}
}
