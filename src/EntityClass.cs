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

	public const string PropAITask = "AITask-";

	public const string PropAITarget = "AITarget-";

	public const string PropHandItem = "HandItem";

	/// <summary>
	/// Keeps the class's properties and reads its model from them: Model (the model's class), Mesh (its
	/// prefab under Entities/), AvatarController (the class that animates it), HasRagdoll and
	/// ArmsLegsColliders. AITask-1, -2 ... and AITarget-1, -2 ... (param1 their parameter) name its AI
	/// tasks and its target tasks in priority order, HandItem the item it fights with.
	/// </summary>
	public void Init(DynamicProperties _properties)
	{
		this.Properties = _properties;
		Dictionary<string, string> values = _properties.Values;
		if (values.ContainsKey("Model"))
		{
			this.modelType = Type.GetType(values["Model"]);
		}
		if (values.ContainsKey("Mesh"))
		{
			this.mesh = values["Mesh"];
		}
		if (values.ContainsKey("AvatarController"))
		{
			this.avatarControllerType = Type.GetType(values["AvatarController"]);
		}
		if (values.ContainsKey("HasRagdoll"))
		{
			this.bHasRagdoll = bool.Parse(values["HasRagdoll"]);
		}
		if (values.ContainsKey("ArmsLegsColliders"))
		{
			this.bArmsLegsColliders = bool.Parse(values["ArmsLegsColliders"]);
		}
	}

	public static Dictionary<int, EntityClass> list = new Dictionary<int, EntityClass>();

	public string entityClassName;

	public Type classname;

	public bool bIsEnemyEntity;

	// Whether the spawner window offers it.
	public bool bAllowUserInstantiate;

	public DynamicProperties Properties;

	public Type modelType;

	public string mesh;

	public Type avatarControllerType;

	public bool bHasRagdoll;

	public bool bArmsLegsColliders;
}
