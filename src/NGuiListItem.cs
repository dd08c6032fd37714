/*
 * Holds one row of an NGuiList: its text, colour, alignment and optional attached object, plus the
 * uiLabel that callers recolour after display. ToArray wraps plain strings as white, left-aligned
 * rows.
 */
using UnityEngine;

public class NGuiListItem
{
	public string text;
	public Color color;
	public object userData = null;
	public NGUIText.Alignment alignment;
	public UILabel uiLabel;
	
	public NGuiListItem(string _text, Color _color, NGUIText.Alignment _alignment)
	{
		text = _text;
		color = _color;
		alignment = _alignment;
	}
	
	public NGuiListItem(string _text, Color _color)
	{
		text = _text;
		color = _color;
		alignment = NGUIText.Alignment.Left;
	}
	
	public virtual void OnGameObjectCreated(GameObject _listItemGO)
	{
	}
	
	public override string ToString ()
	{
		return text;
	}

	public static NGuiListItem[] ToArray(string[] _list)
	{
		NGuiListItem[] temp = new NGuiListItem[_list.Length];
		
		for(int i = 0; i < _list.Length; i++)
			temp[i] = new NGuiListItem(_list[i], Color.white);
		
		return temp;
	}

}
