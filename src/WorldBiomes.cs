/*
 * Builds the biome table from a parsed biomes.xml. The constructor walks the root's biome
 * elements, and parseBiome turns each one into a Biome from its attributes and from its layer,
 * terrain and decoration children. A later biome with the same id replaces an earlier one.
 * GetBiomeMap returns the dictionary itself, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The biomes by id, read from biomes.xml: &lt;biome name id spectrum hubprob hubpath&gt; with its &lt;layer block depth&gt;s
/// from the top down, its &lt;terrain class&gt; (a TGM class) with &lt;property&gt;s, and its &lt;decoration type="block|prefab"
/// name prob clusterprob rotatemax&gt;s. Blocks are named as blocks.xml names them.
/// </summary>
public class WorldBiomes
{
	private Dictionary<uint, Biome> biomes = new Dictionary<uint, Biome>();

	public WorldBiomes(XmlDocument _doc)
	{
		// A document with no root element leaves the map empty instead of throwing.
		if (_doc.DocumentElement == null)
		{
			Log.Error("Biomes: biomes.xml holds no biomes");
			return;
		}
		foreach (XmlNode node in _doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name.Equals("biome"))
			{
				Biome biome = WorldBiomes.parseBiome((XmlElement)node);
				this.biomes[biome.m_Id] = biome;
			}
		}
	}

	private static Biome parseBiome(XmlElement _element)
	{
		Biome biome = new Biome();
		biome.Name = _element.GetAttribute("name");
		// byte.Parse throws on an id that is missing or above 255, and the exception leaves the
		// constructor, so no later biome is read.
		biome.m_Id = byte.Parse(_element.GetAttribute("id"));
		biome.m_SpectrumName = _element.GetAttribute("spectrum");
		// The hubpath block is read only when hubprob is present.
		if (_element.HasAttribute("hubprob"))
		{
			biome.m_HubProb = GameUtils.ParseFloat(_element.GetAttribute("hubprob"));
			biome.m_HubPathBlock = Block.GetBlockValueByName(_element.GetAttribute("hubpath"));
		}
		foreach (XmlNode node in _element.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			XmlElement e = (XmlElement)node;
			if (e.Name.Equals("layer"))
			{
				Biome.Layer layer = new Biome.Layer();
				layer.m_Block = Block.GetBlockValueByName(e.GetAttribute("block"));
				layer.m_Depth = int.Parse(e.GetAttribute("depth"));
				biome.terrainLayers.Add(layer);
			}
			else if (e.Name.Equals("terrain"))
			{
				// Type.GetType gives null for a class name it cannot resolve, and CreateInstance
				// then throws; a class that is not a TGMAbstract fails the cast.
				biome.m_Terrain = (TGMAbstract)Activator.CreateInstance(Type.GetType(e.GetAttribute("class")));
				foreach (XmlNode prop in e.ChildNodes)
				{
					if (prop.NodeType == XmlNodeType.Element && prop.Name.Equals("property"))
					{
						biome.m_Terrain.properties.Add((XmlElement)prop);
					}
				}
				// Init runs after all properties are added, so it can read them.
				biome.m_Terrain.Init();
			}
			else if (e.Name.Equals("decoration") && e.GetAttribute("type").Equals("block"))
			{
				string name = e.GetAttribute("name");
				// clusterprob and rotatemax default to 0 when absent, but prob is required. A
				// decoration whose type is neither block nor prefab is skipped.
				float clusterProb = e.HasAttribute("clusterprob") ? GameUtils.ParseFloat(e.GetAttribute("clusterprob")) : 0f;
				int rotateMax = e.HasAttribute("rotatemax") ? int.Parse(e.GetAttribute("rotatemax")) : 0;
				biome.m_DecoBlocks.Add(new BiomeBlockDecoration(name, GameUtils.ParseFloat(e.GetAttribute("prob")), clusterProb, Block.GetBlockValueByName(name), rotateMax));
			}
			else if (e.Name.Equals("decoration") && e.GetAttribute("type").Equals("prefab"))
			{
				biome.m_DecoPrefabs.Add(new BiomePrefabDecoration(e.GetAttribute("name"), GameUtils.ParseFloat(e.GetAttribute("prob"))));
			}
		}
		return biome;
	}

	public Dictionary<uint, Biome> GetBiomeMap()
	{
		return this.biomes;
	}
}
