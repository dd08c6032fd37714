/// <summary>
/// Body parts a hit can land on, with None as 0.
/// </summary>
public enum EnumBodyPartHit
{
	None,
	Torso,
	Head,
	LeftArm,
	RightArm,
	LeftLeg,
	RightLeg
}
