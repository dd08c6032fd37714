/// <summary>
/// Values 1 and 2 sit in separate bits, so the two can be combined.
/// </summary>
public enum EnumSelectionBoxAvailabilities
{
	CanSetInvisible = 1,
	CanShowProperties = 2
}
