using UnityEngine;

/// <summary>
/// Makes entities: a game object carrying the script of the entity's class.
/// </summary>
public class EntityFactory
{
	public static Entity2 CreateEntity(int _entityClass, Vector3 _pos, Vector3 _rot)
	{
		return EntityFactory.CreateEntity(_entityClass, null, _pos, _rot);
	}

	/// <summary>
	/// An entity of the class whose script is _script (the local player's) rather than the class's own, unless null.
	/// </summary>
	public static Entity2 CreateEntity(int _entityClass, System.Type _script, Vector3 _pos, Vector3 _rot)
	{
		EntityClass entityClass = EntityClass.list[_entityClass];
		GameObject gameObject = new GameObject(entityClass.entityClassName);
		Entity2 entity = (Entity2)((_script != null) ? gameObject.AddComponent(_script) : gameObject.AddComponent(entityClass.classname));
		entity.entityId = EntityFactory.nextEntityId++;
		entity.entityClass = _entityClass;
		entity.position = _pos;
		entity.rotation = _rot;
		gameObject.transform.position = _pos;
		// A creature is named after its class; a player gets the player's name.
		if (entity is EntityAlive)
		{
			((EntityAlive)entity).EntityName = entityClass.entityClassName;
		}
		return entity;
	}

	/// <summary>
	/// A fresh configuration numbers its entities from 1 again.
	/// </summary>
	public static void InitStatic()
	{
		EntityFactory.nextEntityId = 1;
	}

	public static void Cleanup()
	{
		EntityFactory.nextEntityId = 1;
	}

	private static int nextEntityId = 1;
}
