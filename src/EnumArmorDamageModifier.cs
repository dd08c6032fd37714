/// <summary>
/// Armor damage modifier modes, with Disabled as 0.
/// </summary>
public enum EnumArmorDamageModifier
{
	Disabled,
	ItemDegradation
}
