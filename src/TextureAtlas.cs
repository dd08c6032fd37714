// The textures of one chunk mesh, indexed by texture id.
public class TextureAtlas
{
	public UVRectTiling[] uvMapping = new UVRectTiling[0];
}
