/// <summary>
/// Small math helpers of the noise code.
/// </summary>
public static class TeraMath
{
	public static float clamp(float _v)
	{
		return (_v < 0f) ? 0f : ((_v > 1f) ? 1f : _v);
	}

	/// <summary>
	/// The whole number at or below _v, also for negative values (-0.5 gives -1).
	/// </summary>
	public static int fastFloor(float _v)
	{
		int i = (int)_v;
		return (_v < i) ? (i - 1) : i;
	}
}
