/*
 * Draws a horizontal row of equal slots as a segmented bar using immediate-mode GUI. Each slot
 * below the full count shows the full texture. The other slots show the empty texture, or nothing
 * if none was given. The fill is set either as a percentage through SetPercent or directly as a
 * slot count through SetItemsFull, and OnGUI reads it on every GUI event.
 */
using UnityEngine;

public class GUICompProgressBarDiscret : GUIComp
{
	public const int WidthXAdd = 30;

	public const int WidthEntry = 38;

	public const int HeightToolbar = 60;

	private const int BarSep = 1;

	private const int LeftBorder = 4;

	private const int TopBorder = 4;

	private Texture2D m_TextureFullItem;

	private Texture2D m_TextureEmptyItem;

	private int m_NumItems;

	private int m_Percent;

	private int m_ItemsFull;

	private bool m_bFillBack;

	public GUICompProgressBarDiscret(int _numItems, int _x, int _y, bool _bFillBack, Texture2D _textureFullItem, Texture2D _textureEmptyItem)
	{
		this.m_NumItems = _numItems;
		// m_ItemsFull starts at 0 even though the percent is 100, so the bar draws empty until
		// SetPercent or SetItemsFull is called.
		this.m_Percent = 100;
		this.m_bFillBack = _bFillBack;
		this.m_TextureFullItem = _textureFullItem;
		this.m_TextureEmptyItem = _textureEmptyItem;
		// Size comes from the full texture: width is 8 + n * (textureWidth + BarSep) and height is
		// 8 + textureHeight. For 5 slots of a 10-pixel texture that is 8 + 5 * 11 = 63 pixels
		// wide.
		this.rect = new Rect(_x, _y, (float)(8 + _numItems * (this.m_TextureFullItem.width + GUICompProgressBarDiscret.BarSep)), (float)(8 + this.m_TextureFullItem.height));
	}

	public void SetPercent(int _percent)
	{
		this.m_Percent = _percent;
		// The slot count is truncated: 10 slots at 45 percent gives 4.5, so 4 slots are full.
		// Values over 100 percent simply fill every drawn slot, because OnGUI stops at m_NumItems.
		this.m_ItemsFull = (int)((float)this.m_NumItems * (float)this.m_Percent / 100f);
	}

	public void SetItemsFull(int _itemsFull)
	{
		this.m_ItemsFull = _itemsFull;
	}

	public override void OnGUI()
	{
		if (this.m_bFillBack)
		{
			GUI.Box(this.rect, string.Empty);
		}
		int num = (int)this.rect.x + GUICompProgressBarDiscret.LeftBorder;
		int num2 = (int)this.rect.y + GUICompProgressBarDiscret.TopBorder;
		for (int i = 0; i < this.m_NumItems; i++)
		{
			// Textures are drawn only on Repaint events. The x position still advances on every
			// event, so the positions stay the same for any event type.
			if (Event.current.type.Equals(EventType.Repaint))
			{
				if (i < this.m_ItemsFull)
				{
					GUI.DrawTexture(new Rect((float)num, (float)num2, (float)this.m_TextureFullItem.width, (float)this.m_TextureFullItem.height), this.m_TextureFullItem);
				}
				else if (this.m_TextureEmptyItem != null)
				{
					GUI.DrawTexture(new Rect((float)num, (float)num2, (float)this.m_TextureEmptyItem.width, (float)this.m_TextureEmptyItem.height), this.m_TextureEmptyItem);
				}
			}
			// Spacing always uses the full texture's width, so an empty texture of another size
			// still starts at the same slot position.
			num += this.m_TextureFullItem.width + GUICompProgressBarDiscret.BarSep;
		}
	}
}
