using System;
using System.Collections.Generic;
using System.Xml;
using AudioManager;
using AudioManager.Details;

/// <summary>
/// Reads sounds.xml: &lt;SoundDataNode name="" maxDistance minDelay master&gt; (the mix its bundle plays with, under
/// its master, "Default" if none is named) with &lt;AudioClip ClipName=""/&gt; children for
/// AudioManagerConfig and an optional &lt;Noise range ttl muffledWhenCrouched hordeMeter priority playerOnly
/// hordeMeterPlayerOnly/&gt; telling the AI director how far the sound carries. Any error aborts the load,
/// which is logged and reported as false.
/// </summary>
public class SoundsFromXml
{
	public static bool CreateSounds(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <Sounds> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("SoundDataNode"))
				{
					SoundsFromXml.ParseSound((XmlElement)xmlNode);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'sounds.xml' (" + ex.Message + ")");
			Log.Error("Loading of sounds aborted due to errors!");
			return false;
		}
		return true;
	}

	private static void ParseSound(XmlElement _element)
	{
		string name = _element.GetAttribute("name");
		List<string> clips = new List<string>();
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			XmlElement child = (XmlElement)xmlNode;
			if (child.Name.Equals("AudioClip"))
			{
				clips.Add(child.GetAttribute("ClipName"));
			}
			else if (child.Name.Equals("Noise"))
			{
				AIDirectorData.Noise noise = new AIDirectorData.Noise();
				noise.range = SoundsFromXml.ParseDouble(child, "range");
				noise.ttl = SoundsFromXml.ParseDouble(child, "ttl");
				noise.muffledWhenCrouched = SoundsFromXml.ParseDouble(child, "muffledWhenCrouched");
				noise.hordeMeter = SoundsFromXml.ParseDouble(child, "hordeMeter");
				noise.priority = child.HasAttribute("priority") ? int.Parse(child.GetAttribute("priority")) : 0;
				noise.playerOnly = child.HasAttribute("playerOnly") && bool.Parse(child.GetAttribute("playerOnly"));
				noise.hordeMeterPlayerOnly = child.HasAttribute("hordeMeterPlayerOnly") && bool.Parse(child.GetAttribute("hordeMeterPlayerOnly"));
				AIDirectorData.noises[name] = noise;
			}
		}
		AudioManagerConfig.Sounds[name] = clips;
		SoundMix mix = new SoundMix();
		if (_element.HasAttribute("maxDistance"))
		{
			mix.MaxDistance = (float)SoundsFromXml.ParseDouble(_element, "maxDistance");
		}
		mix.MinDelay = SoundsFromXml.ParseDouble(_element, "minDelay");
		AudioManagerConfig.Bundles[name] = new SoundBundle(AudioManagerConfig.Bundles.Count, name, AudioManagerConfig.GetMaster(_element.HasAttribute("master") ? _element.GetAttribute("master") : "Default"), mix);
	}

	private static double ParseDouble(XmlElement _element, string _attribute)
	{
		return _element.HasAttribute(_attribute) ? double.Parse(_element.GetAttribute(_attribute), System.Globalization.CultureInfo.InvariantCulture) : 0.0;
	}
}
