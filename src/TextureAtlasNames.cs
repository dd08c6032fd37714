/// <summary>
/// Keys and asset paths for the block texture atlases and the terrain textures; each path ends with
/// the name of its matching key.
/// </summary>
public static class TextureAtlasNames
{
    public const string BlockTextureAtlasesKey = "BlockTextureAtlases";

    public const string BlockTextureAtlasesAssetPath = "Assets/'\u0014\u0006\u0006\u0006\u0006\u0006'/BlockTextureAtlases";

    public const string TerrainTextures = "TerrainTextures";

    public const string TerrainTexturesAssets = "Assets/'\u0014\u0006\u0006\u0006\u0006\u0006'/TerrainTextures";
}
