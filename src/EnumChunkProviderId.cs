/// <summary>
/// Chunk provider ids start at 1, so 0 is not a named member.
/// </summary>
public enum EnumChunkProviderId
{
	Disc = 1,
	GenerateFromDtm,
	NetworkClient,
	ChunkDataDriven,
	Random
}
