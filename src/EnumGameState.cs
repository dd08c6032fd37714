/// <summary>
/// Game states where Off is -1, which makes Loading 0 and the default.
/// </summary>
public enum EnumGameState
{
	Off = -1,
	Loading,
	Running,
	Over
}
