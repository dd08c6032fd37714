// The files a save keeps its chunks in.
public class SaveFileInfo
{
	public const string EXT = "ttc";
}
