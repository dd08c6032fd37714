/// <summary>
/// Names the kinds of block tag, with None as 0.
/// </summary>
public enum BlockTags
{
	None,
	GrowablePlant,
	Door,
	Window,
	TreeTrunk,
	Gore
}
