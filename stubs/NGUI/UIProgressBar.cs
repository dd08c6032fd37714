// Stand-in for the UI plug-in: UIProgressBar, a value from 0 to 1 in steps that tells its listeners when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>
	/// The bar whose listeners are being told of a change.
	/// </summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int numberOfSteps;

	private float rawValue;

	/// <summary>
	/// With more than one step the value snaps to the nearest step.
	/// </summary>
	public float value
	{
		get
		{
			if (this.numberOfSteps > 1)
			{
				return Mathf.Round(this.rawValue * (this.numberOfSteps - 1)) / (this.numberOfSteps - 1);
			}
			return this.rawValue;
		}
		set
		{
			float before = this.value;
			this.rawValue = Mathf.Clamp01(value);
			if (before != this.value && UIProgressBar.current == null)
			{
				UIProgressBar.current = this;
				EventDelegate.Execute(this.onChange);
				UIProgressBar.current = null;
			}
		}
	}
}
