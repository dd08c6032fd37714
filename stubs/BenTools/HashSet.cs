// Stand-in for BenTools: its set type, an unordered collection without duplicates.
namespace BenTools.Data
{
	public class HashSet<T> : System.Collections.Generic.HashSet<T>
	{
	}
}
