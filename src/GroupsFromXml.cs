/// <summary>
/// Reads group entries from a loaded XML document and registers each named group with Groups.Add,
/// along with its color and alpha. Nodes that are not group elements are skipped silently, as are
/// groups with no name or an empty name. Any exception is logged through Log.Out and makes
/// CreateGroups return false.
/// </summary>
public class GroupsFromXml : UnityEngine.MonoBehaviour {
    public GroupsFromXml() { }

    public static bool CreateGroups(XmlLoader _xmlFile) {
        try {
            System.Xml.XmlElement documentElement = _xmlFile.document.DocumentElement;
            // A root with no child nodes throws, and the catch below turns that into a false
            // result.
            if(documentElement.ChildNodes.Count == 0) {
                throw new System.Exception("No element <groups> found!");
            }

            System.Collections.IEnumerator enumerator = documentElement.ChildNodes.GetEnumerator();
            while(enumerator.MoveNext()) {
                System.Xml.XmlNode xmlNode = (System.Xml.XmlNode)enumerator.Current;
                if(xmlNode.NodeType != System.Xml.XmlNodeType.Element || !xmlNode.Name.Equals("group"))
                    continue;
                System.Xml.XmlElement _element = (System.Xml.XmlElement)xmlNode;
                string name = string.Empty;
                if(_element.HasAttribute("name"))
                    name = _element.GetAttribute("name");
                // Missing attributes default to white and to an alpha of 1.
                string color = "#FFFFFF";
                if(_element.HasAttribute("color"))
                    color = _element.GetAttribute("color");
                float alpha = 1f;
                if(_element.HasAttribute("alpha"))
                    float.TryParse(_element.GetAttribute("alpha"),out alpha);
                if(!name.IsEmpty<char>())
                    Groups.Add(name,color,alpha);
            }
        } catch(System.Exception ex) {
            Log.Out("Error parsing groups file!");
            Log.Out(ex.StackTrace);
            return false;
        }
        return true;
    }
}
