// One kind of chunk mesh and its texture atlas. Every chunk is meshed into one MeshBuilder per slot of meshes;
// each slot starts with an empty atlas until textures are loaded into it.
public class MeshDescription
{
	// Slots 1..3 hold geometry entities pass through, so it is left out of collision meshes.
	public const int NonCollidingMeshIndexA = 1;

	public const int NonCollidingMeshIndexB = 2;

	public const int NonCollidingMeshIndexC = 3;

	public const int TerrainMeshIndex = 4;

	// The slots under the names the shapes use: blocks, terrain, and the plants' panels, which carry tangents.
	public const int MESH_BLOCK = 0;

	public const int meshTerrain = MeshDescription.TerrainMeshIndex;

	public const int meshTangents = MeshDescription.NonCollidingMeshIndexA;

	public static MeshDescription[] meshes = new MeshDescription[]
	{
		new MeshDescription(),
		new MeshDescription(),
		new MeshDescription(),
		new MeshDescription(),
		new MeshDescription()
	};

	public TextureAtlas TextureAtlas = new TextureAtlas();

	// The class of the atlas this mesh loads, by name (set in the inspector).
	public string TextureAtlasClass;

	public void Init(int _idx, TextureAtlas _textureAtlas)
	{
		this.TextureAtlas = _textureAtlas;
	}

	// Whether the chunks are drawn with the debug shader, which shows the blocks' light.
	public static bool bUseDebugShader;

	public static void RefreshTextures(bool _bUseDebugShader)
	{
		MeshDescription.bUseDebugShader = _bUseDebugShader;
	}

	public static void ClearMeshes()
	{
		MeshDescription.meshes = new MeshDescription[0];
	}
}
