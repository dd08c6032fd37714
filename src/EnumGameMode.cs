/// <summary>
/// Game modes take explicit values 1 to 8, so 0 is not named.
/// </summary>
public enum EnumGameMode
{
	Survival = 1,
	Creative = 2,
	Deathmatch = 3,
	Horde = 4,
	SurvivalPVP = 5,
	SurvivalSP = 6,
	SurvivalMP = 7,
	EditWorld = 8
}
