/*
 * A tooltip singleton that follows the mouse and fades in and out. Show resets it, activates it
 * and starts a pinned fade-in. Hide starts a fade-out, and HideNow deactivates it at once. Each
 * frame, Update copies Header and Content into the labels, resizes and places the window, then
 * advances the running fade. It also hides the tooltip at once when no modal window is open or
 * nothing is hovered.
 */
using System;
using UnityEngine;

public class NGuiWdwInfoPopup : SingletonMonoBehaviour<NGuiWdwInfoPopup>
{
	private const float fadeInTime = 0.6f;

	private const float fadeTimeOut = 0.4f;

	private const float fadeTimeDown = 0.2f;

	public UILabel uiHeader;

	public UILabel uiContent;

	public UISprite uiBackground;

	public UISprite uiDivider;

	public string Header;

	public string Content;

	private Transform myTransform;

	public UIRoot uiRoot;

	private float myPixelRatioFactor;

	private int lastScreenHeight;

	private bool isInitialized;

	private bool bStartFadingIn;

	private bool bStartFadeOut;

	private float timeToShowBegan;

	private float maxDividerAlpha;

	private float maxBackgroundAlpha;

	private float startTime;

	private float fadeInTimeout;

	private bool isMousePinned;

	private float alpha;

	private GameManager gameManager;

	/// <summary>
	/// Runs on the first Update. The divider and background alphas at that moment become the caps
	/// that SetAlpha keeps them under.
	/// </summary>
	protected void Init()
	{
		this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		this.isInitialized = true;
		this.maxDividerAlpha = this.uiDivider.alpha;
		this.maxBackgroundAlpha = this.uiBackground.alpha;
		this.Reset();
	}

	protected void Update()
	{
		if (!this.isInitialized)
		{
			this.Init();
		}
		if (this.gameManager != null && !this.gameManager.windowManager.IsModalWindowOpen())
		{
			this.HideNow();
		}
		if (UICamera.hoveredObject == null)
		{
			this.HideNow();
		}
		this.uiHeader.text = this.Header;
		this.uiContent.text = this.Content;
		this.ResizeWindow();
		this.UpdatePosition();
		// While pinned, a fade-in first waits fadeInTimeout (0.6 s) and keeps resetting startTime,
		// so the 0.4 s ramp begins only after the wait.
		if (this.isMousePinned && !this.bStartFadeOut && this.fadeInTimeout > 0f)
		{
			this.fadeInTimeout -= Time.deltaTime;
			this.startTime = Time.time;
			return;
		}
		else
		{
			if (!this.bStartFadingIn && !this.bStartFadeOut)
			{
				return;
			}
			if (this.bStartFadingIn && this.isMousePinned)
			{
				this.alpha = Mathf.Clamp01((Time.time - this.startTime) / 0.4f);
			}
			else if (this.bStartFadeOut)
			{
				// The fade-out goes from 1 to 0 over 0.2 s, after which the window is reset and
				// deactivated.
				this.alpha = 1f - Mathf.Clamp01((Time.time - this.startTime) / 0.2f);
			}
			if (this.bStartFadingIn || this.bStartFadeOut)
			{
				this.SetAlpha();
			}
			if (this.bStartFadeOut && this.alpha <= 0.001f)
			{
				this.bStartFadeOut = false;
				this.Reset();
				base.transform.gameObject.SetActive(false);
			}
			if (this.bStartFadingIn && this.alpha >= 1f)
			{
				this.bStartFadingIn = false;
				return;
			}
		}
	}

	public bool CanActivate()
	{
		return this.gameManager != null;
	}

	public void Show(string _header, string _content)
	{
		this.Reset();
		base.transform.gameObject.SetActive(true);
		this.Header = _header;
		this.Content = _content;
		this.fadeInTimeout = 0.6f;
		this.startTime = Time.time;
		this.bStartFadeOut = false;
		this.bStartFadingIn = true;
		this.isMousePinned = true;
	}

	/// <summary>
	/// The header and content reach full alpha, but the background and divider are capped at their
	/// initial alphas; a background that starts at 0.8 stops there.
	/// </summary>
	protected void SetAlpha()
	{
		this.uiHeader.alpha = this.alpha;
		this.uiContent.alpha = this.alpha;
		this.uiBackground.alpha = this.alpha;
		this.uiDivider.alpha = this.alpha;
		if (this.uiBackground.alpha > this.maxBackgroundAlpha)
		{
			this.uiBackground.alpha = this.maxBackgroundAlpha;
		}
		if (this.uiDivider.alpha > this.maxDividerAlpha)
		{
			this.uiDivider.alpha = this.maxDividerAlpha;
		}
	}

	protected void Reset()
	{
		this.uiHeader.text = string.Empty;
		this.uiContent.text = string.Empty;
		this.uiHeader.alpha = 0f;
		this.uiContent.alpha = 0f;
		this.uiBackground.alpha = 0f;
		this.uiDivider.alpha = 0f;
	}

	public void Hide()
	{
		this.fadeInTimeout = 0.6f;
		this.startTime = Time.time;
		// A hide during a fade-in deactivates the window at once, and the fade-out flag is still
		// set afterwards.
		if (this.bStartFadingIn)
		{
			this.HideNow();
		}
		this.bStartFadeOut = true;
		this.isMousePinned = false;
	}

	public void HideNow()
	{
		if (base.transform.gameObject == null)
		{
			return;
		}
		base.transform.gameObject.SetActive(false);
		this.startTime = Time.time;
		this.bStartFadingIn = false;
		this.bStartFadeOut = false;
		this.isMousePinned = false;
	}

	protected void ResizeWindow()
	{
		// The width is the content width plus 32, clamped to 150 to 400. When the header is wider
		// than the content, the header width plus 16 is used unclamped. Content 200 with header
		// 100 gives 232.
		float height = this.uiContent.height + 16;
		float width = Mathf.Clamp(this.uiContent.width + 32, 150, 400);
		if ((float)this.uiHeader.width > this.uiContent.width)
		{
			width = (float)this.uiHeader.width + 16;
		}
		this.uiDivider.width = (int)width;
		this.uiBackground.width = (int)width;
		this.uiContent.width = (int)width;
		this.uiBackground.height = (int)height;
	}

	protected void UpdatePosition()
	{
		// Places the window 16 pixels right of and below the cursor in UI units. It flips left or
		// up by its own size when it would cross the right or bottom screen edge, and it parks far
		// off screen while the background is fully transparent.
		base.transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2 + 16f) * this.GetPixelRatioFactor(), (Input.mousePosition.y - Screen.height / 2 - 16f) * this.GetPixelRatioFactor(), -40f);
		float rightEdge = (float)this.uiBackground.width + base.transform.localPosition.x;
		float bottomEdge = base.transform.localPosition.y - (float)this.uiBackground.height;
		if (rightEdge > (float)(Screen.width / 2))
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x - (float)this.uiBackground.width * base.transform.localScale.y, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		if (bottomEdge < (float)(-(float)(Screen.height / 2)))
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + (float)this.uiBackground.height * base.transform.localScale.y, base.transform.localPosition.z);
		}
		if (this.uiBackground.alpha == 0f)
		{
			base.transform.localPosition = new Vector3(0f, -9000f, 0f);
		}
	}

	/// <summary>
	/// Uses the same cached pixelSizeAdjustment as the drag root and reads it again when the screen
	/// height changes.
	/// </summary>
	public float GetPixelRatioFactor()
	{
		if (this.myPixelRatioFactor == 0f || Screen.height != this.lastScreenHeight)
		{
			this.myPixelRatioFactor = this.uiRoot.pixelSizeAdjustment;
			this.lastScreenHeight = Screen.height;
		}
		return this.myPixelRatioFactor;
	}
}
