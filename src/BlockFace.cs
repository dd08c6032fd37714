/// <summary>
/// Six faces, numbered 0 to 5 in a byte, with None set to 255.
/// </summary>
public enum BlockFace : byte
{
	Top,
	Bottom,
	North,
	West,
	South,
	East,
	None = 255
}
