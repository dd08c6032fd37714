/*
 * Maps each EnumBuffCategory index to one bit so categories combine as a mask; for example,
 * Drowning (10) becomes 1 << 10 = 1024.
 */
using System;

[Flags]
public enum EnumBuffCategoryFlags
{
	None			= 0,
	Sickness		= (1 << (int)EnumBuffCategory.Sickness),
	Disease			= (1 << (int)EnumBuffCategory.Disease),
	ArmorUp			= (1 << (int)EnumBuffCategory.ArmorUp),
	ArmorDown		= (1 << (int)EnumBuffCategory.ArmorDown),
	StaminaUp		= (1 << (int)EnumBuffCategory.StaminaUp),
	StaminaDown		= (1 << (int)EnumBuffCategory.StaminaDown),
	HealthUp		= (1 << (int)EnumBuffCategory.HealthUp),
	HealthDown		= (1 << (int)EnumBuffCategory.HealthDown),
	SpeedModifier	= (1 << (int)EnumBuffCategory.SpeedModifier),
	Bleeding		= (1 << (int)EnumBuffCategory.Bleeding),
	Drowning		= (1 << (int)EnumBuffCategory.Drowning),
	/// <summary>
	/// Armor, Stamina and Health each join an up and a down bit, so one test matches either
	/// direction.
	/// </summary>
	Armor			= ArmorUp | ArmorDown,
	Stamina			= StaminaUp | StaminaDown,
	Health			= HealthUp | HealthDown
}
