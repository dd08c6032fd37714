/// <summary>
/// Value types: Bool is 0, Int is 1 and String is 2.
/// </summary>
public enum GOValueType
{
	Bool,
	Int,
	String
}
