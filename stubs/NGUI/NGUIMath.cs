// Stand-in for the UI plug-in: NGUIMath, the bounds of widgets; nothing is drawn, so a widget has no size and stands at its position.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform _relativeTo, Transform _content)
	{
		Bounds b = new Bounds();
		b.center = _content.position - _relativeTo.position;
		return b;
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform _trans)
	{
		Bounds b = new Bounds();
		b.center = _trans.position;
		return b;
	}
}
