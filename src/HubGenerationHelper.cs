using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared steps of the hub generators.
/// </summary>
public static class HubGenerationHelper
{
	/// <summary>
	/// Adds a road from _from to _to, _halfWidth to each side; one that is already there is not added again.
	/// </summary>
	public static void CreatePathFromTo(Vector2 _from, Vector2 _to, float _halfWidth, BlockValue _material, BiomeCell.PathType _type, ref List<BiomeCell.Path> _paths)
	{
		for (int i = 0; i < _paths.Count; i++)
		{
			if ((_paths[i].From == _from && _paths[i].To == _to) || (_paths[i].From == _to && _paths[i].To == _from))
			{
				return;
			}
		}
		BiomeCell.Path path = new BiomeCell.Path();
		path.From = _from;
		path.To = _to;
		path.HalfWidth = _halfWidth;
		path.Material = _material;
		path.Type = _type;
		_paths.Add(path);
	}
}
