/// <summary>
/// Buff class ids, where Count (1) equals the number of real classes.
/// </summary>
public enum EnumBuffClassId
{
	MultiBuff,
	Count
}
