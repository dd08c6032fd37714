/*
 * Block materials are built from materials.xml. CreateMaterials walks the root's children and
 * passes each material element to ParseMaterial. ParseMaterial first gathers the element's
 * property children into DynamicProperties. It then creates a BlockMaterial from the id and copies
 * each known property onto it. Property names that are not listed here are ignored.
 */
using System;
using System.Xml;

/// <summary>
/// Builds the block materials from materials.xml: &lt;material id=""&gt; with &lt;property name value/&gt; children.
/// Any error aborts the load, which is logged and reported as false; materials made before it stay.
/// </summary>
public class MaterialsFromXml
{
	public static bool CreateMaterials(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			// An empty root is treated as a missing one, so an empty file reports false rather
			// than loading nothing.
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <materials> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("material"))
				{
					MaterialsFromXml.ParseMaterial((XmlElement)xmlNode);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'materials.xml' (" + ex.Message + ")");
			Log.Error("Loading of materials aborted due to errors!");
			return false;
		}
		return true;
	}

	private static void ParseMaterial(XmlElement _element)
	{
		// The id is what names the material, so a material element without one aborts the load.
		if (!_element.HasAttribute("id"))
		{
			throw new Exception("material must have an id attribute");
		}
		// The properties are gathered first so that each known name can be looked up with
		// TryGetValue, in any order and with duplicates resolved by DynamicProperties.
		DynamicProperties properties = new DynamicProperties();
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("property"))
			{
				properties.Add((XmlElement)xmlNode);
			}
		}
		BlockMaterial material = new BlockMaterial(_element.GetAttribute("id"));
		string value;
		// Every property is optional; an absent one leaves BlockMaterial's own value. Note that
		// the Hardness property sets HardnessPoints.
		if (properties.Values.TryGetValue("Hardness", out value))
		{
			// int.Parse throws on text such as "2.5", which aborts this material and all that
			// follow it.
			material.HardnessPoints = int.Parse(value);
		}
		if (properties.Values.TryGetValue("Durability", out value))
		{
			material.Durability = GameUtils.ParseFloat(value);
		}
		if (properties.Values.TryGetValue("DurabilityMultiplier", out value))
		{
			material.DurabilityMultiplier = GameUtils.ParseFloat(value);
		}
		if (properties.Values.TryGetValue("IsLiquid", out value))
		{
			// bool.Parse accepts only "true" or "false", in any case; a value such as "1" throws.
			material.isLiquid = bool.Parse(value);
		}
		if (properties.Values.TryGetValue("SurfaceCategory", out value))
		{
			material.surfaceCategory = value;
		}
		if (properties.Values.TryGetValue("ParticleCategory", out value))
		{
			material.ParticleCategory = value;
		}
		if (properties.Values.TryGetValue("ParticleDestroyName", out value))
		{
			material.ParticleDestroyName = value;
		}
		if (properties.Values.TryGetValue("CanBeReplaced", out value))
		{
			material.CanBeReplaced = bool.Parse(value);
		}
		if (properties.Values.TryGetValue("IsPlantable", out value))
		{
			material.IsPlantable = bool.Parse(value);
		}
		if (properties.Values.TryGetValue("FertileLevel", out value))
		{
			material.FertileLevel = int.Parse(value);
		}
		if (properties.Values.TryGetValue("Mass", out value))
		{
			// Mass and MaxAllowedMass are whole numbers, unlike Durability and SlipperyFactor,
			// which go through GameUtils.ParseFloat.
			material.Mass = int.Parse(value);
		}
		if (properties.Values.TryGetValue("MaxAllowedMass", out value))
		{
			material.MaxAllowedMass = int.Parse(value);
		}
		if (properties.Values.TryGetValue("SlipperyFactor", out value))
		{
			material.SlipperyFactor = GameUtils.ParseFloat(value);
		}
		if (properties.Values.TryGetValue("ForgeCategory", out value))
		{
			material.ForgeCategory = value;
		}
	}
}
