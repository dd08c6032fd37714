/// <summary>
/// Damage source kinds, with Undef as 0 for an unset source.
/// </summary>
public enum EnumDamageSourceType
{
	Undef,
	Bullet,
	Melee,
	FallingBlock,
	Starve,
	Fall,
	Radiation,
	Explosion,
	Poison,
	Suicide,
	Sickness,
	Disease,
	Drowning,
}
