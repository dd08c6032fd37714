/*
 * Builds an EntitySpawnerClass for each entityspawner element and stores it in
 * EntitySpawnerClass.list by name; the first one read becomes DefaultClassName. ReadProperties
 * gathers an element's direct property children into a DynamicProperties. CreateClass turns those
 * into a class and keeps the field defaults for any property that is absent. Each day child gets
 * its own complete class, built from the spawner's properties with the day's read over them, and
 * is keyed by the day's id. EntityGroups must be loaded first, because CreateClass rejects a group
 * name that is not in EntityGroups.list.
 */
using System;
using System.Xml;

/// <summary>
/// Reads spawning.xml: &lt;entityspawner name="" dynamic=""&gt; with &lt;property name value/&gt; children and
/// &lt;day id=""&gt; children whose properties change the spawner's from that day on. Any error aborts the load,
/// which is logged and reported as false.
/// </summary>
public class EntitySpawnerClassesFromXml
{
	public static bool LoadEntitySpawnerClasses(XmlDocument _document)
	{
		try
		{
			XmlElement documentElement = _document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <spawning> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType != XmlNodeType.Element || !xmlNode.Name.Equals("entityspawner"))
				{
					continue;
				}
				XmlElement element = (XmlElement)xmlNode;
				DynamicProperties properties = EntitySpawnerClassesFromXml.ReadProperties(element, new DynamicProperties());
				EntitySpawnerClass spawnerClass = EntitySpawnerClassesFromXml.CreateClass(element, properties);
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element && child.Name.Equals("day"))
					{
						// A day's class starts from the spawner's properties and takes the day's on top.
						DynamicProperties dayProperties = EntitySpawnerClassesFromXml.ReadProperties(element, new DynamicProperties());
						EntitySpawnerClassesFromXml.ReadProperties((XmlElement)child, dayProperties);
						// The day's class takes the spawner element's name and dynamic attribute.
						// int.Parse throws on an id it can't read, which aborts the whole load.
						spawnerClass.days[int.Parse(((XmlElement)child).GetAttribute("id"))] = EntitySpawnerClassesFromXml.CreateClass(element, dayProperties);
					}
				}
				// A later spawner with the same name replaces an earlier one in list, while
				// DefaultClassName keeps pointing at the first object read. Cleanup sets
				// DefaultClassName to null, so after it the first spawner of the next load becomes
				// the default.
				EntitySpawnerClass.list[spawnerClass.name] = spawnerClass;
				if (EntitySpawnerClass.DefaultClassName == null)
				{
					EntitySpawnerClass.DefaultClassName = spawnerClass;
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'spawning.xml' (" + ex.Message + ")");
			Log.Error("Loading of entity spawner classes aborted due to errors!");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only direct children named property are added, so the properties of the day elements never
	/// reach the spawner's own set.
	/// </summary>
	private static DynamicProperties ReadProperties(XmlElement _element, DynamicProperties _properties)
	{
		foreach (XmlNode xmlNode in _element.ChildNodes)
		{
			if (xmlNode.NodeType == XmlNodeType.Element && xmlNode.Name.Equals("property"))
			{
				_properties.Add((XmlElement)xmlNode);
			}
		}
		return _properties;
	}

	private static EntitySpawnerClass CreateClass(XmlElement _element, DynamicProperties _properties)
	{
		EntitySpawnerClass spawnerClass = new EntitySpawnerClass();
		spawnerClass.name = _element.GetAttribute("name");
		// dynamic is false when absent; a value bool.Parse can't read throws and aborts the load.
		spawnerClass.bDynamicSpawner = _element.HasAttribute("dynamic") && bool.Parse(_element.GetAttribute("dynamic"));
		string value;
		// EntityGroupName is the only required property; the out parameter writes straight into
		// the class's field.
		if (!_properties.Values.TryGetValue("EntityGroupName", out spawnerClass.entityGroupName) || !EntityGroups.list.ContainsKey(spawnerClass.entityGroupName))
		{
			throw new Exception("Entity spawner '" + spawnerClass.name + "' needs a known EntityGroupName");
		}
		if (_properties.Values.TryGetValue("SpawnAtTimeOfDay", out value))
		{
			// Enum.Parse with this overload is case-sensitive and throws on a name EDaytime
			// doesn't have.
			spawnerClass.spawnAtTimeOfDay = (EDaytime)Enum.Parse(typeof(EDaytime), value);
		}
		if (_properties.Values.TryGetValue("DelayBetweenSpawns", out value))
		{
			spawnerClass.delayBetweenSpawns = GameUtils.ParseFloat(value);
		}
		if (_properties.Values.TryGetValue("TotalAlive", out value))
		{
			spawnerClass.totalAlive = int.Parse(value);
		}
		if (_properties.Values.TryGetValue("DelayToNextWave", out value))
		{
			spawnerClass.delayToNextWave = GameUtils.ParseFloat(value);
		}
		if (_properties.Values.TryGetValue("TotalPerWave", out value))
		{
			// TotalPerWave holds the minimum and maximum wave size. EntitySpawner draws with
			// Random.Range(min, max + 1), so a pair of 2 and 5 gives waves of 2 to 5.
			Vector2i perWave = GameUtils.ParseVector2Int(value);
			spawnerClass.totalPerWaveMin = perWave.x;
			spawnerClass.totalPerWaveMax = perWave.y;
		}
		if (_properties.Values.TryGetValue("AttackPlayerImmediately", out value))
		{
			spawnerClass.bAttackPlayerImmediately = bool.Parse(value);
		}
		if (_properties.Values.TryGetValue("TerritorialRange", out value))
		{
			// Giving TerritorialRange makes the class territorial; without it bTerritorial stays
			// false and the range stays 0.
			spawnerClass.bTerritorial = true;
			spawnerClass.territorialRange = int.Parse(value);
		}
		return spawnerClass;
	}
}
