using System.Collections.Generic;

/// <summary>
/// Named groups of entity classes, each class with its chance to be picked from the group.
/// </summary>
public class EntityGroups
{
	public static Dictionary<string, List<EntityGroups.Entry>> list = new Dictionary<string, List<EntityGroups.Entry>>();

	public static void Cleanup()
	{
		EntityGroups.list.Clear();
	}

	public class Entry
	{
		public int entityClassId;

		public float prob;
	}
}
