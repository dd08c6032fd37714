/// <summary>
/// Names three band widths as values 0, 1 and 2.
/// </summary>
public enum BandMode
{
	Narrow,
	Wide,
	UltraWide
}
