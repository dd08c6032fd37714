/// <summary>
/// What a hit did to an entity; Fatal when it kills.
/// </summary>
public struct DamageResponse
{
	public static DamageResponse New(bool _fatal)
	{
		DamageResponse response = new DamageResponse();
		response.Fatal = _fatal;
		return response;
	}

	public static DamageResponse New(DamageSource _source, bool _fatal)
	{
		DamageResponse response = DamageResponse.New(_fatal);
		response.Source = _source;
		return response;
	}

	public DamageSource Source;

	// The body part the hit struck.
	public EnumBodyPartHit HitBodyPart;

	public bool Fatal;
}
