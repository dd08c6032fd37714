/*
 * Shows a frame-rate readout box and, optionally, a scrolling frame-time bar graph. Update
 * refreshes the text when the FPS helper reports a new value. When enabled with bShowGraph set,
 * Update also draws one column per frame into a 1024x256 texture, shown through a GUITexture that
 * Start adds. OnGUI draws the text, colored by the rate. Start must run before Update, because
 * Update reads the GUITexture.
 */
using System;
using UnityEngine;

public class GUIFPS : MonoBehaviour
{
	/// <summary>
	/// Pixels of bar height per second of frame time: a 16.7 ms frame gives about 41 pixels.
	/// </summary>
	private const float graphScale = 2500f;
	private FPS fps = new FPS(0.5f);
	public bool bShowGraph;
	public bool bEnabled;
	private string text;
	private Texture2D tex;
	private int texPos;
	private GUITexture guiTexture;
	private long m_LastMem;
	private int m_NumMemWarnings;
	protected void Start()
	{
		this.tex = this.CreateGraphTexture();
		this.guiTexture = base.gameObject.AddComponent<GUITexture>();
		this.guiTexture.texture = this.tex;
		this.guiTexture.enabled = false;
	}
	protected void Update()
	{
		if (this.fps.Update())
		{
			this.text = string.Format("{0:F2} FPS", this.fps.Counter);
		}
		// The FPS text keeps updating while disabled; only the graph is hidden here.
		if (!this.bEnabled)
		{
			if (this.guiTexture.enabled)
			{
				this.guiTexture.enabled = false;
			}
			return;
		}
		this.guiTexture.enabled = this.bShowGraph;
		if (this.guiTexture.enabled)
		{
			this.UpdateGraphTexture();
		}
	}
	protected void OnGUI()
	{
		if (!this.bEnabled)
		{
			return;
		}
		if (this.fps.Counter < 10f)
		{
			GUI.color = Color.red;
		}
		else if (this.fps.Counter < 30f)
		{
			GUI.color = Color.yellow;
		}
		else
		{
			GUI.color = Color.green;
		}
		GUI.Box(new Rect(14f, (float)(Screen.height / 2 + 40), 80f, 23f), this.text);
	}
	private void OnDestroy()
	{
		UnityEngine.Object.Destroy(this.tex);
	}
	private Texture2D CreateGraphTexture()
	{
		Texture2D texture2D = new Texture2D(1024, 256, TextureFormat.ARGB32, false);
		for (int i = 0; i < texture2D.height; i++)
		{
			for (int j = 0; j < texture2D.width; j++)
			{
				texture2D.SetPixel(j, i, default(Color));
			}
		}
		texture2D.filterMode = FilterMode.Point;
		return texture2D;
	}
	private void UpdateGraphTexture()
	{
		long totalMemory = GC.GetTotalMemory(false);
		// A drop in managed heap size means a collection ran, so the next three columns are drawn
		// magenta.
		if (totalMemory < this.m_LastMem)
		{
			this.m_NumMemWarnings = 3;
		}
		this.m_LastMem = totalMemory;
		this.guiTexture.pixelInset = new Rect((float)Screen.width / 2f, (float)Screen.height * 0.74f, 0f, (float)this.tex.height * 0.6f - (float)Screen.height);
		int height = this.tex.height;
		// Bar height in rows, capped at the texture height; a 0.02 s frame gives 50.
		int num = (int)Math.Min((float)height, Time.deltaTime * 2500f);
		float num2 = 1f / Time.deltaTime;
		Color color;
		if (num2 > 40f)
		{
			color = new Color(0f, 1f, 0f, 0.5f);
		}
		else if (num2 > 20f)
		{
			color = new Color(1f, 1f, 0f, 0.5f);
		}
		else if (num2 > 10f)
		{
			color = new Color(1f, 0.5f, 0f, 0.5f);
		}
		else
		{
			color = new Color(1f, 0f, 0f, 0.5f);
		}
		if (this.m_NumMemWarnings-- > 0)
		{
			color = Color.magenta;
		}
		for (int i = 0; i <= num; i++)
		{
			this.tex.SetPixel(this.texPos, i, color);
		}
		for (int j = num + 1; j < height; j++)
		{
			this.tex.SetPixel(this.texPos, j, new Color(0f, 0f, 0f, 0f));
		}
		// Clearing the next column leaves a blank gap that marks the write position.
		for (int k = 0; k < height; k++)
		{
			this.tex.SetPixel(this.texPos + 1, k, new Color(0f, 0f, 0f, 0f));
		}
		// Marks the heights for 10 to 60 FPS at 2500/l: rows 250 and 249 for 10 FPS, down to 41
		// and 40 for 60 FPS.
		for (int l = 10; l <= 60; l += 10)
		{
			this.tex.SetPixel(this.texPos, (int)(2500f / (float)l), new Color(1f, 1f, 1f, 0.5f));
			this.tex.SetPixel(this.texPos, (int)(2500f / (float)l) - 1, new Color(1f, 1f, 1f, 0.5f));
		}
		this.tex.Apply(false);
		this.texPos++;
		// Wrapping at width-1 keeps texPos+1 inside the texture, so positions run from 0 to 1022.
		this.texPos %= this.tex.width - 1;
	}
}
