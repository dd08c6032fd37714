public enum GunAimingType
{
	/// <summary>
	/// HoldInFront is 0, the default aiming type.
	/// </summary>
	HoldInFront,
	PressOnBody
}
