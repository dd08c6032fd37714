/// <summary>
/// Time-of-day filter, where Any is 0 and Day and Night follow.
/// </summary>
public enum EDaytime
{
	Any,
	Day,
	Night
}
