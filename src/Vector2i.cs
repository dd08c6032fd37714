/// <summary>
/// Integer 2D coordinate pair with component-wise equality, addition and subtraction; Equals, ==
/// and GetHashCode agree, so equal values hash alike.
/// </summary>
public struct Vector2i
{
	public Vector2i(int x, int y)
	{
		this.__x = x;
		this.__y = y;
	}

	public static Vector2i zero = new Vector2i(0, 0);

	public int x
	{
		get
		{
			return this.__x;
		}
		set
		{
			this.__x = value;
		}
	}

	public int y
	{
		get
		{
			return this.__y;
		}
		set
		{
			this.__y = value;
		}
	}

	public override bool Equals(object obj)
	{
		// Null or a value of any other type gives false.
		if (!(obj is Vector2i))
		{
			return false;
		}
		Vector2i vector2i = (Vector2i)obj;
		return vector2i.x == this.__x && vector2i.y == this.__y;
	}

	public override int GetHashCode()
	{
		// Example: (1, 2) hashes to 8976890 + 1962262 = 10939152.
		return this.__x * 8976890 + this.__y * 981131;
	}

	public override string ToString()
	{
		// Gives "x, y", for example "3, -4".
		return string.Format("{0}, {1}", this.__x, this.__y);
	}

	public static bool operator ==(Vector2i one, Vector2i other)
	{
		return one.x == other.x && one.y == other.y;
	}

	public static bool operator !=(Vector2i one, Vector2i other)
	{
		return !(one == other);
	}

	public static Vector2i operator +(Vector2i one, Vector2i other)
	{
		// Adds each component separately: (1, 2) + (3, -4) = (4, -2).
		return new Vector2i(one.x + other.x, one.y + other.y);
	}

	public static Vector2i operator -(Vector2i one, Vector2i other)
	{
		return new Vector2i(one.x - other.x, one.y - other.y);
	}

	private int __x;

	private int __y;
}
