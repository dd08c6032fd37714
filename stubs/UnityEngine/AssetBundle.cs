// Stand-in for the engine: a bundle of assets read from a file or the web; no bundle ships, so one holds nothing.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public static AssetBundle CreateFromFile(string _path)
		{
			return System.IO.File.Exists(_path) ? new AssetBundle() : null;
		}

		public Object Load(string _name)
		{
			return null;
		}

		public void Unload(bool _unloadAllLoadedObjects)
		{
		}
	}
}
