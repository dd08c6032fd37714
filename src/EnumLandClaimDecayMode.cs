/// <summary>
/// Land claim decay modes numbered 0 to 2, starting from DecaySlowly.
/// </summary>
public enum EnumLandClaimDecayMode
{
	DecaySlowly,
	DecayQuickly,
	BuffedUntilExpired
}
