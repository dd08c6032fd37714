using System;
using System.Xml;

/// <summary>
/// Builds the entity classes from entityclasses.xml: &lt;entity_class name=""&gt; with &lt;property name value/&gt;
/// children; Class names the entity's script class, IsEnemyEntity marks enemies, AllowUserInstantiate offers it in
/// the spawner window. A class's id is its place
/// in the file, so server and clients reading the same file agree on it. Any error aborts the load, which is
/// logged and reported as false.
/// </summary>
public class EntityClassesFromXml
{
	public static bool LoadEntityClasses(XmlLoader _xmlFile)
	{
		try
		{
			XmlElement documentElement = _xmlFile.document.DocumentElement;
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <entity_classes> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType != XmlNodeType.Element || !xmlNode.Name.Equals("entity_class"))
				{
					continue;
				}
				XmlElement element = (XmlElement)xmlNode;
				DynamicProperties properties = new DynamicProperties();
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element && child.Name.Equals("property"))
					{
						properties.Add((XmlElement)child);
					}
				}
				EntityClass entityClass = new EntityClass();
				entityClass.entityClassName = element.GetAttribute("name");
				entityClass.Init(properties);
				string className = properties.Values.ContainsKey("Class") ? properties.Values["Class"] : string.Empty;
				entityClass.classname = Type.GetType(className);
				if (entityClass.classname == null || !typeof(Entity2).IsAssignableFrom(entityClass.classname))
				{
					throw new Exception("Class '" + className + "' of entity class '" + entityClass.entityClassName + "' not found!");
				}
				if (properties.Values.ContainsKey("IsEnemyEntity"))
				{
					entityClass.bIsEnemyEntity = bool.Parse(properties.Values["IsEnemyEntity"]);
				}
				if (properties.Values.ContainsKey("AllowUserInstantiate"))
				{
					entityClass.bAllowUserInstantiate = bool.Parse(properties.Values["AllowUserInstantiate"]);
				}
				EntityClass.list[EntityClass.list.Count] = entityClass;
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'entityclasses.xml' (" + ex.Message + ")");
			Log.Error("Loading of entity classes aborted due to errors!");
			return false;
		}
		return true;
	}
}
