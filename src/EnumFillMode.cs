/// <summary>
/// Fill modes numbered 0 to 2, with Full as the default.
/// </summary>
public enum EnumFillMode
{
	Full,
	Border1,
	Border2
}
