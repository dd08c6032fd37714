/// <summary>
/// Byte-sized decoration rules, from Everything (0) to Nothing (255).
/// </summary>
public enum EnumDecoAllowed : byte
{
	Everything,
	OnlySloped,
	TooSteep,
	NoBigOnlySmall,
	NoBigNoSmall,
	Nothing = 255
}
