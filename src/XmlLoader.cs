/*
 * Loads XML text into document from a named Unity resource, a TextAsset, raw bytes, or a file in a
 * directory. Every path ends in ParseXml, which logs parse errors instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
public class XmlLoader
{
	public string directory;
	public string fileName;
	public XmlDocument document;

	public XmlLoader(string _name)
	{
		byte[] xml = LoadResourceBytes(_name);
		ParseXml(xml);
	}

	public XmlLoader(TextAsset _ta)
	{
		ParseXml(_ta.bytes);
	}

	public XmlLoader(byte[] _data)
	{
		ParseXml(_data);
	}

	public XmlLoader(string _directory, string _file)
	{
		directory = _directory;
		fileName = _file;
		byte[] xml = ReadFileBytes(_directory, _file);
		ParseXml(xml);
	}

	/// <summary>
	/// A name listed in GameUtils.modelFolders is first replaced by its mapped name; the resource
	/// text is then passed through GameUtils.XorWithKey before being UTF-8 encoded for parsing.
	/// </summary>
	public static byte[] LoadResourceBytes(string _name)
	{
		if (GameUtils.modelFolders.ContainsKey(_name))
		{
			_name = GameUtils.modelFolders[_name];
		}
		var asset = (Resources.Load("Data/Config/" + _name, typeof(TextAsset)) as 	TextAsset);
		string text = Encoding.ASCII.GetString(asset.bytes);
		text = GameUtils.XorWithKey(text, GameUtils.sampleCatalogXml);
		return Encoding.UTF8.GetBytes(text.ToCharArray());
	}

	/// <summary>
	/// document is assigned before parsing, so after a failure it is an empty XmlDocument rather
	/// than null.
	/// </summary>
	private void ParseXml(byte[] data)
	{
		try
		{
			document = new XmlDocument();
			document.LoadXml(Encoding.UTF8.GetString(data));
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing xml (" + ex.Message + ")");
		}
	}

	/// <summary>
	/// With no file name, the first *.xml entry in the directory is used, its name taken from a
	/// Unity object or a FileInfo depending on BlockConstants.useResources; with no entries, the
	/// null result makes ParseXml log a failure.
	/// </summary>
	private static byte[] ReadFileBytes(string dir, string file)
	{
		if (file == null)
		{
			var array = GameUtils.GetFilesOrNull(dir, "*.xml");
			if (array.Length == 0)
			{
				return null;
			}
			if (BlockConstants.useResources)
			{
				file = ((UnityEngine.Object)array[0]).name;
			}
			else
			{
				file = ((FileInfo)array[0]).Name;
			}
		}
		Stream stream = GameUtils.OpenFileStream(dir + "/" + file);
		byte[] array2 = new byte[stream.Length];
		stream.Read(array2, 0, (int)stream.Length);
		if (stream != null)
		{
			stream.Close();
		}
		return array2;
	}
}
