/*
 * Fades every child UIWidget in when the object is enabled and out on request, scaling each
 * widget's alpha by a 0–1 factor over duration seconds. originalAlpha holds each widget's full
 * alpha. A finished fade-out restores those values before deactivating the object, so the next
 * enable starts from them.
 */
using UnityEngine;

public class NGuiPanelFade : MonoBehaviour
{
	public float duration = 0.3f;
	public bool bFadeInWhenEnabled = true;

	private float startTime = 0;

	private UIWidget[] widgets;
	private float[] originalAlpha;

	private bool fadeIn = false;
	private bool fadeOut = false;

	protected void Awake()
	{
		widgets = GetComponentsInChildren<UIWidget>();
		originalAlpha = new float[widgets.Length];
		for (int i = 0; i < widgets.Length; i++)
		{
			originalAlpha[i] = widgets[i].color.a;
		}
	}

	protected void Start()
	{
	}

	protected void OnEnable()
	{
		fadeOut = false;
		startFadeIn();
	}

	private void resetAlpha()
	{
		widgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; i++)
		{
			Color oldColor = widgets[i].color;
			oldColor.a = originalAlpha[i];
			widgets[i].color = oldColor;
		}
	}

	private void startFadeIn()
	{
		startTime = Time.time;
		fadeIn = bFadeInWhenEnabled;
		widgets = GetComponentsInChildren<UIWidget>();
		// If the widget count changed, the recorded alphas are discarded. Only nonzero current
		// alphas are recorded, so a widget already at 0 keeps its stored value.
		if (originalAlpha.Length != widgets.Length)
			originalAlpha = new float[widgets.Length];

		for (int i = 0; i < widgets.Length; i++)
		{
			Color oldColor = widgets[i].color;
			if (oldColor.a != 0)
			{
				originalAlpha[i] = oldColor.a;
			}
			if (fadeIn)
			{
				oldColor.a = 0;
				widgets[i].color = oldColor;
			}
		}
	}

	protected void Update()
	{
		float fAlphaFactor = 0.0f;
		if (fadeIn)
		{
			// The factor is linear: with duration 0.3, 0.15 seconds in gives 0.5, and a zero
			// duration jumps straight to the end. fadeIn is checked first, so it takes precedence
			// over fadeOut.
			fAlphaFactor = duration > 0.0f ? Mathf.Clamp01((Time.time - startTime)/duration) : 1.0f;
		}
		else if (fadeOut)
		{
			fAlphaFactor = duration > 0.0f ? 1.0f - Mathf.Clamp01((Time.time - startTime) / duration) : 0.0f;
		}
		else
		{
			return;
		}

		for (int i = 0; i < widgets.Length; i++)
		{
			Color oldColor = widgets[i].color;
			oldColor.a = fAlphaFactor * originalAlpha[i];
			widgets[i].color = oldColor;
		}

		if (fadeOut && fAlphaFactor <= 0.001f)
		{
			resetAlpha();
			gameObject.SetActive(false);
			fadeOut = false;
		}
		if (fadeIn && fAlphaFactor >= 1.0f)
		{
			fadeIn = false;
		}
	}

	public void StartFadeOut()
	{
		fadeOut = true;
		startTime = Time.time;
	}
}
