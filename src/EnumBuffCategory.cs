/// <summary>
/// Buff categories numbered 0 to 10, where Count (11) equals their number.
/// </summary>
public enum EnumBuffCategory
{
	Sickness,
	Disease,
	ArmorUp,
	ArmorDown,
	StaminaUp,
	StaminaDown,
	HealthUp,
	HealthDown,
	SpeedModifier,
	Bleeding,
	Drowning,
    Count
}
