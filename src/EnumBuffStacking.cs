/// <summary>
/// Buff stacking rules numbered 0 to 3, with Discard as the default.
/// </summary>
public enum EnumBuffStacking
{
	Discard,
	Stack,
	Extend,
	Reset,
}
