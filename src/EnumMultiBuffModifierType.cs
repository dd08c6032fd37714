/// <summary>
/// Modifier kinds 0 to 3, in the same order as EnumStatModifierClassId.
/// </summary>
public enum EnumMultiBuffModifierType
{
	Max,
	ValueOT,
	ModifyValue,
	SetValue
}
