/// <summary>
/// Armor damage kinds, where Count (5) equals the number of kinds before it.
/// </summary>
public enum EnumArmorTypes
{
	Bullet,
	Melee,
	Puncture,
	Blunt,
	Explosive,
	Count
}
