using UnityEngine;

/// <summary>
/// A text over the HUD in its label (a child's, as the HUD text prefab has it): the last one added,
/// in its colour, until its time has run out.
/// </summary>
public class NGuiHUDText : MonoBehaviour
{
	private UILabel label;

	private float hideTime;

	protected void Awake()
	{
		this.label = base.gameObject.GetComponentInChildren<UILabel>();
		if (this.label == null)
		{
			this.label = base.gameObject.AddComponent<UILabel>();
		}
	}

	public void Add(string _text, Color _color, float _duration)
	{
		this.label.text = _text;
		this.label.color = _color;
		this.hideTime = Time.time + _duration;
	}

	public void SetFontSize(int _size)
	{
		this.label.fontSize = _size;
	}

	protected void Update()
	{
		if (this.label.text.Length > 0 && Time.time > this.hideTime)
		{
			this.label.text = string.Empty;
		}
	}
}
