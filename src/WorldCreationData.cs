// The settings a new world is made with; its file header starts from them.
public class WorldCreationData
{
	public WorldFileHeader CreateWorldFileHeader()
	{
		WorldFileHeader header = new WorldFileHeader();
		header.ResetDynamicData();
		return header;
	}
}
