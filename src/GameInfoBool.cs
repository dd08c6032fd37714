/// <summary>
/// Keys for boolean game info, numbered 0 to 7.
/// </summary>
public enum GameInfoBool
{
	IsDedicated,
	IsPasswordProtected,
	IsFavorite,
	UseNAT,
	FriendlyFire,
	ShowFriendPlayerOnMap,
	BuildCreate,
	VACEnabled
}
