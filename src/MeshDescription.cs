// One kind of chunk mesh and its texture atlas. Every chunk is meshed into one MeshBuilder per slot of meshes;
// each slot starts with an empty atlas until textures are loaded into it.
public class MeshDescription
{
	// Slots 1..3 hold geometry entities pass through, so it is left out of collision meshes.
	public const int NonCollidingMeshIndexA = 1;

	public const int NonCollidingMeshIndexB = 2;

	public const int NonCollidingMeshIndexC = 3;

	public const int TerrainMeshIndex = 4;

	public static MeshDescription[] meshes = new MeshDescription[]
	{
		new MeshDescription(),
		new MeshDescription(),
		new MeshDescription(),
		new MeshDescription(),
		new MeshDescription()
	};

	public TextureAtlas TextureAtlas = new TextureAtlas();

	public TextureAtlas fd0021
	{
		get
		{
			return this.TextureAtlas;
		}
	}
}
