/// <summary>
/// Spawner source kinds, with Unknown as 0, the default.
/// </summary>
public enum EnumSpawnerSource
{
	Unknown,
	Biome,
	StaticSpawner,
	Dynamic
}
