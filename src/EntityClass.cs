using System;
using System.Collections.Generic;

/// <summary>
/// A kind of entity: its name, the script class its entities are made of, whether it is an enemy.
/// Classes are kept by id in list.
/// </summary>
public class EntityClass
{
	/// <summary>
	/// The id of the class with that name, or -1.
	/// </summary>
	public static int FromString(string _entityClassName)
	{
		foreach (KeyValuePair<int, EntityClass> entry in EntityClass.list)
		{
			if (entry.Value.entityClassName == _entityClassName)
			{
				return entry.Key;
			}
		}
		return -1;
	}

	public static void Cleanup()
	{
		EntityClass.list.Clear();
	}

	public static Dictionary<int, EntityClass> list = new Dictionary<int, EntityClass>();

	public string entityClassName;

	public Type classname;

	public bool bIsEnemyEntity;
}
