// Stand-in for the speech codec library: its namespace, which the character window names; no device, no data.
namespace NSpeex
{
	public enum BandMode
	{
		Narrow,
		Wide,
		UltraWide
	}
}
