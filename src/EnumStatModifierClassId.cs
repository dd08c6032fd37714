/// <summary>
/// Stat modifier class ids 0 to 3, from StatModifierMax to StatModifierSetValue.
/// </summary>
public enum EnumStatModifierClassId
{
	StatModifierMax,
	StatModifierValueOT,
	StatModifierModifyValue,
	StatModifierSetValue,
}
