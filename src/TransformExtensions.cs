using UnityEngine;

/// <summary>
/// The game's helpers on transforms.
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// The first object of that name anywhere below _t, searched depth first; null if none.
	/// </summary>
	public static Transform FindInChilds(this Transform _t, string _name)
	{
		foreach (Transform child in _t)
		{
			if (child.name == _name)
			{
				return child;
			}
			Transform found = child.FindInChilds(_name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
