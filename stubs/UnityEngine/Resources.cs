// Stand-in for the engine: assets from the Resources folders; no prefab or texture ships, so LoadAll finds none and a texture is blank.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object[] LoadAll(string _path, Type _type)
		{
			return new Object[0];
		}

		/// <summary>
		/// A text asset from the file of that name under Data/, whatever its extension; null if none is there.
		/// </summary>
		public static Object Load(string _path)
		{
			string path = Path.Combine(Directory.GetCurrentDirectory(), _path.StartsWith("Data/") ? _path : "Data/" + _path);
			string[] files = Directory.Exists(Path.GetDirectoryName(path)) ? Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0)
			{
				return null;
			}
			return new TextAsset(File.ReadAllText(files[0]));
		}

		/// <summary>
		/// A text asset as above; any other asset (a texture) is a blank placeholder of its type.
		/// </summary>
		public static Object Load(string _path, Type _type)
		{
			if (_type == typeof(TextAsset))
			{
				return Resources.Load(_path);
			}
			return (Object)Activator.CreateInstance(_type);
		}

		public static void UnloadAsset(Object _asset)
		{
		}
	}
}
