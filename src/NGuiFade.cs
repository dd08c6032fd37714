/*
 * Fades a widget's alpha down each frame and then deactivates its object; re-enabling restores the
 * colour captured in Awake.
 */
using UnityEngine;

public class NGuiFade : MonoBehaviour
{
	public UIWidget Widget;

	public float FadeTime = 1f;

	private Color startColor;

	protected void Awake()
	{
		this.startColor = this.Widget.color;
	}

	protected void OnEnable()
	{
		this.Widget.color = this.startColor;
	}

	protected void Update()
	{
		// Lerp clamps FadeTime to 0..1, so alpha drops by 0.01×FadeTime per frame; with the
		// default 1, full alpha reaches 0 after about 100 frames.
		this.Widget.color = new Color(this.Widget.color.r, this.Widget.color.g, this.Widget.color.b, Mathf.Lerp(this.Widget.color.a, this.Widget.color.a - 0.01f, this.FadeTime));
		if (this.Widget.color.a <= 0f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
