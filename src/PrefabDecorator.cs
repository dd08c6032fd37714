/*
 * Loads prefab definitions from the XML file once, in the constructor, into a dictionary keyed by
 * prefab name. GetAllPrefabs returns that same dictionary, not a copy.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The prefabs a generated world may place, read from Data/Prefabs/prefabs.xml: &lt;prefab name type size block biomes
/// notbiomes townships&gt;, the lists comma separated.
/// </summary>
public class PrefabDecorator
{
	private Dictionary<string, Prefab> prefabs = new Dictionary<string, Prefab>();

	public PrefabDecorator()
	{
		XmlDocument doc = new XmlLoader(GameUtils.GetRelativePath(BlockConstants.PrefabsFolder), BlockConstants.PrefabsFileName).document;
		// With no root element, the constructor logs an error and returns, so the dictionary stays
		// empty.
		if (doc.DocumentElement == null)
		{
			Log.Error("Prefabs: " + BlockConstants.PrefabsFileName + " holds no prefabs");
			return;
		}
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			// Skips text, comments and any element not named prefab.
			if (node.NodeType != XmlNodeType.Element || !node.Name.Equals("prefab"))
			{
				continue;
			}
			XmlElement e = (XmlElement)node;
			Prefab prefab = new Prefab();
			prefab.PrefabName = e.GetAttribute("name");
			prefab.prefabType = e.GetAttribute("type");
			prefab.size = new Vector3i(GameUtils.ParseVector3(e.GetAttribute("size")));
			prefab.block = Block.GetBlockValueByName(e.GetAttribute("block"));
			prefab.allowedBiomes = PrefabDecorator.list(e.GetAttribute("biomes"));
			prefab.disallowedBiomes = PrefabDecorator.list(e.GetAttribute("notbiomes"));
			prefab.allowedTownships = PrefabDecorator.list(e.GetAttribute("townships"));
			// A later prefab with the same name replaces the earlier one.
			this.prefabs[prefab.PrefabName] = prefab;
		}
	}

	private static string[] list(string _s)
	{
		// GetAttribute returns an empty string for a missing attribute, so a missing list gives an
		// empty array. Otherwise, for example, "Forest,Desert" gives ["forest", "desert"].
		return (_s.Length == 0) ? new string[0] : _s.ToLower().Split(',');
	}

	public Dictionary<string, Prefab> GetAllPrefabs()
	{
		return this.prefabs;
	}

	// The prefabs placed in the world by hand.
	public List<PrefabInstance> GetPrefabs()
	{
		return this.placed;
	}

	private List<PrefabInstance> placed = new List<PrefabInstance>();
}
