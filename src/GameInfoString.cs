/// <summary>
/// Keys for string game info, numbered 0 to 11.
/// </summary>
public enum GameInfoString
{
	GameType,
	GameName,
	GameHost,
	LevelName,
	GameMode,
	Version,
	IP,
	CountryCode,
	GUID,
	SteamID,
	Password,
	CompatibilityVersion
}
