// Stand-in for the UI plug-in: UIPopupList, a drop-down list; choosing an item other than the selected one tells the listeners and the event receiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// The list whose listeners are being told of a choice.
	/// </summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	private string selectedItem;

	public string value
	{
		get { return this.selectedItem; }
		set
		{
			if (value == this.selectedItem)
			{
				return;
			}
			this.selectedItem = value;
			if (value == null)
			{
				return;
			}
			UIPopupList old = UIPopupList.current;
			UIPopupList.current = this;
			EventDelegate.Execute(this.onChange);
			if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionName))
			{
				this.eventReceiver.SendMessage(this.functionName, value, SendMessageOptions.DontRequireReceiver);
			}
			UIPopupList.current = old;
		}
	}

	public string selection
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
