using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of the biome grid: the places nearer its centre than any other centre. It holds its biome, the centres of
/// the cells around it (which bound it) and the hub (a city) it may hold, with its lots and paths.
/// </summary>
public class BiomeCell
{
	public enum TownshipType
	{
		City
	}

	public enum LotType
	{
		CityBlock,
		Commercial,
		Residential,
		Industrial
	}

	public enum PathType
	{
		Highway
	}

	/// <summary>
	/// A piece of land given to one prefab; Height is the level the prefab stands on.
	/// </summary>
	public class Lot
	{
		public string PrefabName;

		public Rect WorldLotRect;

		public Vector2 MinCorner;

		public Vector2 MaxCorner;

		public BiomeCell.LotType Type;

		public float Height;

		public int RoadDirection;
	}

	/// <summary>
	/// A straight road of Material from From to To, HalfWidth to each side.
	/// </summary>
	public class Path
	{
		public Vector2 From;

		public Vector2 To;

		public float HalfWidth;

		public BlockValue Material;

		public BiomeCell.PathType Type;

		public bool Contains(Vector2 _pos)
		{
			Vector2 d = this.To - this.From;
			float t = Mathf.Clamp01(Vector2.Dot(_pos - this.From, d) / d.sqrMagnitude);
			return (this.From + d * t - _pos).magnitude <= this.HalfWidth;
		}
	}

	public Biome Definition;

	public Vector2 Position;

	public List<Vector2> Neighbours = new List<Vector2>();

	public IHubGenerator Hub;

	/// <summary>
	/// How far _pos lies inside the cell: its distance to the nearest border with a neighbour, below 0 outside.
	/// </summary>
	public float GetDistanceFromClosestEdge(Vector2 _pos)
	{
		float min = float.MaxValue;
		for (int i = 0; i < this.Neighbours.Count; i++)
		{
			Vector2 d = this.Neighbours[i] - this.Position;
			float dist = d.magnitude / 2f - Vector2.Dot(_pos - this.Position, d.normalized);
			if (dist < min)
			{
				min = dist;
			}
		}
		return min;
	}
}
