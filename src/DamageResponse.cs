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

	public bool Fatal;
}
