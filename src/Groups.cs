using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item groups and the colour each is shown in.
/// </summary>
public class Groups
{
	private static Dictionary<string, Color> colors = new Dictionary<string, Color>();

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
