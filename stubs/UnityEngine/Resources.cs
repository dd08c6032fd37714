// Stand-in for the engine: assets from the Resources folders, read from the files under Data/: a .png is a texture, any other file a text asset; LoadAll finds the .png textures of a folder; no prefab ships, so a prefab is a blank placeholder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// For Texture2D the textures of the .png files under Data/&lt;path&gt;/; nothing of any other type.
		/// </summary>
		public static Object[] LoadAll(string _path, Type _type)
		{
			string dir = Path.Combine(Directory.GetCurrentDirectory(), "Data/" + _path);
			if (_type != typeof(Texture2D) || !Directory.Exists(dir))
			{
				return new Object[0];
			}
			string[] files = Directory.GetFiles(dir, "*.png");
			Array.Sort(files);
			Object[] textures = new Object[files.Length];
			for (int i = 0; i < files.Length; i++)
			{
				textures[i] = Texture2D.FromPNG(File.ReadAllBytes(files[i]));
			}
			return textures;
		}

		/// <summary>
		/// The asset from the file of that name under Data/, whatever its extension: a .png a texture, any other a
		/// text asset; with no file, one under Prefabs/ is a blank placeholder object with a renderer, anything else null.
		/// </summary>
		public static Object Load(string _path)
		{
			string path = Path.Combine(Directory.GetCurrentDirectory(), _path.StartsWith("Data/") ? _path : "Data/" + _path);
			string[] files = Directory.Exists(Path.GetDirectoryName(path)) ? Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0)
			{
				if (!_path.StartsWith("Prefabs/"))
				{
					return null;
				}
				GameObject prefab = new GameObject(Path.GetFileName(_path));
				prefab.AddComponent<Renderer>();
				return prefab;
			}
			if (files[0].EndsWith(".png"))
			{
				return Texture2D.FromPNG(File.ReadAllBytes(files[0]));
			}
			return new TextAsset(File.ReadAllText(files[0]));
		}

		/// <summary>
		/// A text asset or texture as above; any other asset, or a texture with no file, is a blank placeholder of its type, named after the file.
		/// </summary>
		public static Object Load(string _path, Type _type)
		{
			if (_type == typeof(TextAsset) || _type == typeof(Texture2D))
			{
				Object asset = Resources.Load(_path);
				if (_type.IsInstanceOfType(asset))
				{
					return asset;
				}
				if (_type == typeof(TextAsset))
				{
					return null;
				}
			}
			if (_type == typeof(GameObject))
			{
				return Resources.loadPrefab(_path);
			}
			// Named after its file, as the engine names what it loads.
			Object placeholder = (Object)Activator.CreateInstance(_type);
			placeholder.name = Path.GetFileName(_path);
			return placeholder;
		}

		/// <summary>
		/// A prefab asked for by type: one blank placeholder object for each path, kept over scene loads,
		/// whose children and parts are there when asked for.
		/// </summary>
		private static GameObject loadPrefab(string _path)
		{
			GameObject prefab;
			if (!Resources.prefabs.TryGetValue(_path, out prefab))
			{
				prefab = new GameObject(Path.GetFileName(_path));
				prefab.placeholder = true;
				Object.DontDestroyOnLoad(prefab);
				Resources.prefabs[_path] = prefab;
			}
			return prefab;
		}

		private static System.Collections.Generic.Dictionary<string, GameObject> prefabs = new System.Collections.Generic.Dictionary<string, GameObject>();

		public static void UnloadAsset(Object _asset)
		{
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
