/// <summary>
/// Model view choice: FirstPerson is 0 and ThirdPerson is 1.
/// </summary>
public enum EnumEntityModelView
{
	FirstPerson,
	ThirdPerson
}
