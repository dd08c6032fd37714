/*
 * An integer 3D vector with arithmetic, equality and hashing, so it can key collections. It also
 * converts to and from Unity's float Vector3 and to the text form that Parse reads back.
 */
using System;
using UnityEngine;

public struct Vector3i
{
	public Vector3i(int _x, int _y, int _z)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
	}

	/// <summary>
	/// Each component is floored, so negatives go down: (-0.5, 1.7, 2) becomes (-1, 1, 2).
	/// </summary>
	public Vector3i(Vector3 _v)
	{
		this.x = (int)Math.Floor(_v.x);
		this.y = (int)Math.Floor(_v.y);
		this.z = (int)Math.Floor(_v.z);
	}

	public Vector3 ToVector3()
	{
		return new Vector3(this.x, this.y, this.z);
	}

	/// <summary>
	/// This changes only the struct it is called on. Math.Round rounds halves to even, so 2.5 gives
	/// 2 and 3.5 gives 4.
	/// </summary>
	public void RoundToInt(Vector3 _v)
	{
		this.x = (int)Math.Round(_v.x);
		this.y = (int)Math.Round(_v.y);
		this.z = (int)Math.Round(_v.z);
	}

	public static Vector3i Cross(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
	}

	public static Vector3i operator +(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
	}

	public static Vector3i operator -(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
	}

	/// <summary>
	/// The cast truncates toward zero, so (3, -3, 1) * 0.5f gives (1, -1, 0).
	/// </summary>
	public static Vector3i operator *(Vector3i _a, float _f)
	{
		return new Vector3i((int)(_a.x * _f), (int)(_a.y * _f), (int)(_a.z * _f));
	}

	public static Vector3i operator *(float _f, Vector3i _a)
	{
		return _a * _f;
	}

	public static bool operator ==(Vector3i _a, Vector3i _b)
	{
		return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
	}

	public static bool operator !=(Vector3i _a, Vector3i _b)
	{
		return !(_a == _b);
	}

	public override bool Equals(object _obj)
	{
		// Only a boxed Vector3i can be equal; any other object, or null, gives false.
		return _obj is Vector3i && this == (Vector3i)_obj;
	}

	public override int GetHashCode()
	{
		// Unequal vectors may share a hash, and the products wrap on overflow in C#'s default
		// unchecked context.
		return this.x * 8976890 + this.y * 981131 + this.z;
	}

	/// <summary>
	/// Reads back what ToString writes, "(x, y, z)".
	/// </summary>
	public static Vector3i Parse(string _s)
	{
		// The result goes through the flooring constructor, so "(1.7, -0.2, 3)" gives (1, -1, 3).
		return new Vector3i(GameUtils.ParseVector3(_s));
	}

	public override string ToString()
	{
		return "(" + this.x + ", " + this.y + ", " + this.z + ")";
	}

	public int x;

	public int y;

	public int z;

	public static readonly Vector3i zero = new Vector3i(0, 0, 0);

	public static readonly Vector3i up = new Vector3i(0, 1, 0);

	public static readonly Vector3i one = new Vector3i(1, 1, 1);

	// The six neighbours' directions.
	public static readonly Vector3i[] AllDirections = new Vector3i[]
	{
		new Vector3i(1, 0, 0),
		new Vector3i(-1, 0, 0),
		new Vector3i(0, 1, 0),
		new Vector3i(0, -1, 0),
		new Vector3i(0, 0, 1),
		new Vector3i(0, 0, -1)
	};
}
