/// <summary>
/// Stats a multi-buff can modify, where Count (5) equals the real members.
/// </summary>
public enum EnumMultiBuffModifier
{
	Health,
	Stamina,
	Sickness,
	Gassiness,
	SpeedModifier,
	Count
}
