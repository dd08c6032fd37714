/*
 * Turns each entitygroup element under the root into a list of entries, one per entity child, and
 * stores it in EntityGroups.list under the group's name. Groups are stored as each is read, so an
 * error part way leaves the groups read before it in the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads entitygroups.xml: &lt;entitygroup name=""&gt; with &lt;entity name="" prob=""/&gt; children naming entity
/// classes. Any error aborts the load, which is logged and reported as false.
/// </summary>
public class EntityGroupsFromXml
{
	public static bool LoadEntityGroups(XmlDocument _document)
	{
		try
		{
			XmlElement documentElement = _document.DocumentElement;
			// A root with no child nodes at all counts as missing.
			if (documentElement == null || documentElement.ChildNodes.Count == 0)
			{
				throw new Exception("No element <entitygroups> found!");
			}
			foreach (XmlNode xmlNode in documentElement.ChildNodes)
			{
				if (xmlNode.NodeType != XmlNodeType.Element || !xmlNode.Name.Equals("entitygroup"))
				{
					continue;
				}
				List<EntityGroups.Entry> group = new List<EntityGroups.Entry>();
				foreach (XmlNode child in xmlNode.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element && child.Name.Equals("entity"))
					{
						XmlElement entity = (XmlElement)child;
						EntityGroups.Entry entry = new EntityGroups.Entry();
						entry.entityClassId = EntityClass.FromString(entity.GetAttribute("name"));
						if (entry.entityClassId == -1)
						{
							throw new Exception("Entity class '" + entity.GetAttribute("name") + "' not found!");
						}
						// Without prob an entry weighs 1, so EntitySpawner picks by weight: prob 2
						// beside an entry without prob makes the first twice as likely.
						entry.prob = entity.HasAttribute("prob") ? GameUtils.ParseFloat(entity.GetAttribute("prob")) : 1f;
						group.Add(entry);
					}
				}
				// A later group of the same name replaces the earlier one; a group with no entity
				// children is stored as an empty list.
				EntityGroups.list[((XmlElement)xmlNode).GetAttribute("name")] = group;
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing 'entitygroups.xml' (" + ex.Message + ")");
			Log.Error("Loading of entity groups aborted due to errors!");
			return false;
		}
		return true;
	}
}
