/// <summary>
/// Campfire grid kinds: Fuel 0, Input 1, Utensil 2, Output 3.
/// </summary>
public enum EnumCampfireGridType
{
	Fuel,
	Input,
	Utensil,
	Output
}
