using System.Collections.Generic;

/// <summary>
/// How a kind of entity spawner spawns: which entity group, when, how many a wave and how many alive at
/// once, how long between spawns and waves, and whether the spawned guard their place. Classes are kept
/// by name in list; a class may give other values from a given day on (Day).
/// </summary>
public class EntitySpawnerClass
{
	public static Dictionary<string, EntitySpawnerClass> list = new Dictionary<string, EntitySpawnerClass>();

	// The class a spawner placed in the editor starts with: the first one of spawning.xml.
	public static EntitySpawnerClass DefaultClassName;

	public string name;

	public bool bDynamicSpawner;

	public string entityGroupName;

	public EDaytime spawnAtTimeOfDay;

	public float delayBetweenSpawns;

	public int totalAlive = 1;

	public float delayToNextWave;

	public int totalPerWaveMin = 1;

	public int totalPerWaveMax = 1;

	public bool bAttackPlayerImmediately;

	public bool bTerritorial;

	public int territorialRange;

	// The classes for the days that change the values, by the first day each holds for.
	public SortedDictionary<int, EntitySpawnerClass> days = new SortedDictionary<int, EntitySpawnerClass>();

	/// <summary>
	/// The values for game day _day: those of the latest day entry not after it, else the class's own.
	/// </summary>
	public EntitySpawnerClass Day(int _day)
	{
		EntitySpawnerClass result = this;
		foreach (KeyValuePair<int, EntitySpawnerClass> entry in this.days)
		{
			if (entry.Key <= _day)
			{
				result = entry.Value;
			}
		}
		return result;
	}

	public static void Cleanup()
	{
		EntitySpawnerClass.list.Clear();
		EntitySpawnerClass.DefaultClassName = null;
	}
}
