/// <summary>
/// A two-dimensional array centred on the origin: a width of 4096 takes x from -2048 to 2047
/// (MinPos to MaxPos, both inside).
/// </summary>
public class ArrayWithOffset<T>
{
	public Vector2i MinPos;
	public Vector2i MaxPos;
	private T[] data;
	private int width;

	public ArrayWithOffset(int _width, int _height)
	{
		this.width = _width;
		this.MinPos = new Vector2i(-_width / 2, -_height / 2);
		this.MaxPos = new Vector2i(this.MinPos.x + _width - 1, this.MinPos.y + _height - 1);
		this.data = new T[_width * _height];
	}

	public T this[int _x, int _y]
	{
		get { return this.data[(_x - this.MinPos.x) + (_y - this.MinPos.y) * this.width]; }
		set { this.data[(_x - this.MinPos.x) + (_y - this.MinPos.y) * this.width] = value; }
	}
}
