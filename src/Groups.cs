using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item groups and the colour each is shown in.
/// </summary>
public class Groups
{
	private static Dictionary<string, Color> colors = new Dictionary<string, Color>();

	/// <summary>
	/// _color is "#RRGGBB"; a later group of the same name replaces the earlier.
	/// </summary>
	public static void Add(string _name, string _color, float _alpha)
	{
		int rgb = Convert.ToInt32(_color.TrimStart('#'), 16);
		Groups.colors[_name] = new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, _alpha);
	}

	public static void Cleanup()
	{
		Groups.colors.Clear();
	}

	/// <summary>
	/// The group's colour; white for no group or one not known.
	/// </summary>
	public static Color GetColorForGroup(string _group)
	{
		Color color;
		if (_group != null && Groups.colors.TryGetValue(_group, out color))
		{
			return color;
		}
		return Color.white;
	}
}
