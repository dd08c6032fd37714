/// <summary>
/// Camera shake strengths, from None (0) up to Big (3).
/// </summary>
public enum EnumCameraShake
{
	None,
	Tiny,
	Small,
	Big
}
