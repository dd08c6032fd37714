// Stand-in for the UI plug-in: UIInput, a text field; text and value are the same text, a change tells the listeners,
// and Return in the selected field tells the submit listeners.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The field whose listeners are being told of a change.
	/// </summary>
	public static UIInput current;

	public bool isSelected;
	public string defaultText = string.Empty;
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string content = string.Empty;

	public string value
	{
		get { return this.content; }
		set
		{
			if (this.content == value)
			{
				return;
			}
			this.content = value;
			UIInput.current = this;
			EventDelegate.Execute(this.onChange);
			UIInput.current = null;
		}
	}

	public string text
	{
		get { return this.value; }
		set { this.value = value; }
	}

	protected void Update()
	{
		if (this.isSelected && Input.GetKeyDown(KeyCode.Return))
		{
			UIInput.current = this;
			EventDelegate.Execute(this.onSubmit);
			UIInput.current = null;
		}
	}
}
