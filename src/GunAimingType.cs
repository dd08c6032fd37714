public enum GunAimingType
{
	/// <summary>
	/// HoldNearCheek is 0, the default aiming type.
	/// </summary>
	HoldNearCheek,
	PressOnBody
}
