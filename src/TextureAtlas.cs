// The textures of one chunk mesh, indexed by texture id.
public class TextureAtlas
{
	public UVRectTiling[] uvMapping = new UVRectTiling[0];

	/// <summary>
	/// No atlas asset ships with the engine's stand-in, so the mapping stays empty and blocks show their instance colours.
	/// </summary>
	public void LoadTextureAtlas(int _idx, MeshDescriptionCollection _mdc, bool _bLoadTextures)
	{
	}

	public void Cleanup()
	{
		this.uvMapping = new UVRectTiling[0];
	}
}
