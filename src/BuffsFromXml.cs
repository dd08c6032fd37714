/// <summary>
/// Reads buff definitions from a loaded XML document and registers each one as a MultiBuffClass.
/// CreateBuffs runs the whole parse inside one try block, so an exception thrown by ParseBuffs,
/// ParseBuff, ParseModifier or ParseDuration stops loading, is logged with the file name, and makes
/// CreateBuffs return false. ParseBuffs walks the root's children and hands each buff element to
/// ParseBuff. ParseBuff fills the class from attributes and passes each modify child to
/// ParseModifier, and both use ParseDuration for duration strings. A static map from stat name to
/// switch case is built on the first modifier and reused by later calls.
/// </summary>
public class BuffsFromXml {
    /// <summary>
    /// Starts null and is filled once, inside ParseModifier; its values only select a case in that
    /// method's switch.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string,int> statModifierMap;

    public BuffsFromXml() { }

    public static bool CreateBuffs(XmlLoader xmlFile) {
        try {
            System.Xml.XmlElement documentElement = xmlFile.document.DocumentElement;
            // ChildNodes also counts comment nodes, so a root holding only a comment passes this
            // check and simply yields no buffs.
            if(documentElement.ChildNodes.Count < 1) {
                throw new System.Exception("No element <buffs> found!");
            }

            ParseBuffs(documentElement);
        } catch(System.Exception ex) {
            Log.Error("Loading and parsing '" + xmlFile.fileName + "' (" + ex.Message + ")");
            Log.Error("Loading of buffs aborted due to errors!");
            Log.Error(ex.StackTrace);
            return false;
        }

        return true;
    }

    private static void ParseBuffs(System.Xml.XmlNode parent) {
        System.Collections.IEnumerator enumerator = parent.ChildNodes.GetEnumerator();
        while(enumerator.MoveNext()) {
            System.Xml.XmlNode xmlNode = (System.Xml.XmlNode)enumerator.Current;
            // Text and comment nodes are skipped, but any element other than buff aborts the whole
            // load through CreateBuffs' catch.
            if(xmlNode.NodeType != System.Xml.XmlNodeType.Element) {
                continue;
            }

            if(xmlNode.Name == "buff") {
                ParseBuff(xmlNode as System.Xml.XmlElement);
            } else {
                throw new System.Exception("Unrecognized xml element " + xmlNode.Name);
            }
        }
    }

    private static void ParseBuff(System.Xml.XmlElement _buff) {
        if(!_buff.HasAttribute("id")) {
            throw new System.Exception("buff must have an id attribute");
        }

        string attribute = _buff.GetAttribute("id");
        // A null result is treated as a duplicate id, so redefining an id fails the load.
        MultiBuffClass multiBuffClass = MultiBuffClass.NewClass(attribute);
        if(multiBuffClass == null) {
            throw new System.Exception("buff with an id of '" + attribute + "' already exists!");
        }

        // The attribute's presence alone selects manual mode; an empty value still does, leaving
        // both durations at zero.
        if(_buff.HasAttribute("duration")) {
            multiBuffClass.DurationMode = MultiBuffClass.EnumDurationMode.Manual;
            ParseDuration(_buff.GetAttribute("duration"),out multiBuffClass.FDuration,out multiBuffClass.IDuration);
        }
        if(_buff.HasAttribute("name")) {
            multiBuffClass.Name = _buff.GetAttribute("name");
        }
        if(_buff.HasAttribute("description")) {
            multiBuffClass.Description = _buff.GetAttribute("description");
        }
        if(_buff.HasAttribute("icon")) {
            multiBuffClass.Icon = _buff.GetAttribute("icon");
        }
        if(_buff.HasAttribute("type")) {
            multiBuffClass.CategoryFlags = MultiBuffAction.ParseCategories(_buff.GetAttribute("type"));
        }
        if(_buff.HasAttribute("mutex")) {
            // Only the ends of the whole string are trimmed, so "a, b" adds "a" and " b" with its
            // leading space.
            string[] array = _buff.GetAttribute("mutex").Trim().Split(',');
            for(int i = 0;i < array.Length;i++) {
                multiBuffClass.Mutex.Add(array[i]);
            }
        }
        if(_buff.HasAttribute("actions")) {
            // Actions are lower-cased before splitting on semicolons; a trailing semicolon adds an
            // empty entry.
            string[] array = _buff.GetAttribute("actions").ToLower().Split(';');
            for(int i = 0;i < array.Length;i++) {
                multiBuffClass.Actions.Add(array[i]);
            }
        }
        if(_buff.HasAttribute("ondebuff")) {
            multiBuffClass.DebuffBuff = _buff.GetAttribute("ondebuff");
            // The chance is read only when ondebuff is present; on its own it is ignored.
            if(_buff.HasAttribute("ondebuff_chance")) {
                multiBuffClass.DebuffBuffChance = float.Parse(_buff.GetAttribute("ondebuff_chance"), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        if(_buff.HasAttribute("onexpired")) {
            multiBuffClass.ExpiryBuff = _buff.GetAttribute("onexpired");
            if(_buff.HasAttribute("onexpired_chance")) {
                multiBuffClass.ExpiryBuffChance = float.Parse(_buff.GetAttribute("onexpired_chance"), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        if(_buff.HasAttribute("stack")) {
            string stackMode = _buff.GetAttribute("stack");
            // Stack values are compared case-sensitively; "stack" additionally needs an integer
            // stacklimit.
            if(stackMode == "discard") {
                multiBuffClass.StackMode = EnumBuffStacking.Discard;
            } else if(stackMode == "stack") {
                multiBuffClass.StackMode = EnumBuffStacking.Stack;
                if(!_buff.HasAttribute("stacklimit")) {
                    throw new System.Exception("stack=allow must have a stacklimit attribute.");
                }
                multiBuffClass.StackMax = int.Parse(_buff.GetAttribute("stacklimit"));
            } else if(stackMode == "extend") {
                multiBuffClass.StackMode = EnumBuffStacking.Extend;
            } else if(stackMode == "reset") {
                multiBuffClass.StackMode = EnumBuffStacking.Reset;
            } else {
                throw new System.Exception("stack attribute must be: discard, allow, or extend");
            }
        }
        // Every child element must be modify; any other element name aborts the load.
        System.Collections.IEnumerator enumerator = _buff.ChildNodes.GetEnumerator();
        while(enumerator.MoveNext()) {
            System.Xml.XmlNode xmlNode = (System.Xml.XmlNode)enumerator.Current;
            if(xmlNode.NodeType != System.Xml.XmlNodeType.Element) {
                continue;
            }
            if(xmlNode.Name == "modify") {
                ParseModifier(multiBuffClass,xmlNode as System.Xml.XmlElement);
            } else {
                throw new System.Exception("Unrecognized xml element " + xmlNode.Name);
            }
        }
    }

    private static void ParseModifier(MultiBuffClass _parentClass,System.Xml.XmlElement _modify) {
        if(!_modify.HasAttribute("stat")) {
            throw new System.Exception("modify must have a stat attribute!");
        }
        string attribute = _modify.GetAttribute("stat");
        MultiBuffClass.Modifier modifier = new MultiBuffClass.Modifier();
        // -1 is kept when no stacklimit attribute is given, and Count marks a stat that has not
        // yet been matched.
        modifier.ModifierStackMax = -1;
        modifier.TargetStat = EnumMultiBuffModifier.Count;
        string key = attribute;
        if(key != null) {
            if(statModifierMap == null) {
                System.Collections.Generic.Dictionary<string,int> dictionary = new System.Collections.Generic.Dictionary<string,int>(5);
                dictionary.Add("stamina",0);
                dictionary.Add("health",1);
                dictionary.Add("sickness",2);
                dictionary.Add("gassiness",3);
                dictionary.Add("speedmodifier",4);
                statModifierMap = dictionary;
            }
            int num;
            // The lookup is case-sensitive, so "Health" finds nothing, TargetStat stays Count and
            // the check below throws.
            if(statModifierMap.TryGetValue(key,out num)) {
                switch(num) {
                case 0:
                    modifier.TargetStat = EnumMultiBuffModifier.Stamina;
                    break;
                case 1:
                    modifier.TargetStat = EnumMultiBuffModifier.Health;
                    break;
                case 2:
                    modifier.TargetStat = EnumMultiBuffModifier.Sickness;
                    break;
                case 3:
                    modifier.TargetStat = EnumMultiBuffModifier.Gassiness;
                    break;
                case 4:
                    modifier.TargetStat = EnumMultiBuffModifier.SpeedModifier;
                    break;
                }
            }
        }
        if(modifier.TargetStat == EnumMultiBuffModifier.Count) {
            throw new System.Exception("Unrecognized stat named '" + attribute + "'");
        }
        if(!_modify.HasAttribute("id")) {
            throw new System.Exception("Modifiers must have an id attribute!");
        }
        // The id must parse as an integer, otherwise int.Parse throws and the load fails.
        modifier.ModifierUID = int.Parse(_modify.GetAttribute("id"));
        if(_modify.HasAttribute("duration")) {
            ParseDuration(_modify.GetAttribute("duration"),out modifier.ModifierFDuration,out modifier.ModifierIDuration);
        }
        // Value attributes are tried in order modifyMaxValue, setValue, modifyValue, amount; only
        // the first present one is used and the rest are ignored, and rate is read only on the
        // amount path.
        if(_modify.HasAttribute("modifyMaxValue")) {
            modifier.TypeOfModifier = EnumMultiBuffModifierType.Max;
            modifier.ModifierValue = float.Parse(_modify.GetAttribute("modifyMaxValue"), System.Globalization.CultureInfo.InvariantCulture);
        } else if(_modify.HasAttribute("setValue")) {
            modifier.TypeOfModifier = EnumMultiBuffModifierType.SetValue;
            modifier.ModifierValue = float.Parse(_modify.GetAttribute("setValue"), System.Globalization.CultureInfo.InvariantCulture);
        } else if(_modify.HasAttribute("modifyValue")) {
            modifier.TypeOfModifier = EnumMultiBuffModifierType.ModifyValue;
            modifier.ModifierValue = float.Parse(_modify.GetAttribute("modifyValue"), System.Globalization.CultureInfo.InvariantCulture);
        } else {
            if(!_modify.HasAttribute("amount")) {
                throw new System.Exception("modify must have a modifyMaxValue or value attribute!");
            }
            modifier.TypeOfModifier = EnumMultiBuffModifierType.ValueOT;
            modifier.ModifierValue = float.Parse(_modify.GetAttribute("amount"), System.Globalization.CultureInfo.InvariantCulture);
            if(_modify.HasAttribute("rate")) {
                modifier.ModifierFrequency = float.Parse(_modify.GetAttribute("rate"), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        // Without this attribute the stack limit stays at the -1 set above.
        if(_modify.HasAttribute("stacklimit")) {
            modifier.ModifierStackMax = int.Parse(_modify.GetAttribute("stacklimit"));
        }
        if(_modify.HasAttribute("type")) {
            modifier.CategoryFlags = MultiBuffAction.ParseCategories(_modify.GetAttribute("type"));
        }
        _parentClass.Modifiers.Add(modifier);
    }

    /// <summary>
    /// Fills at most one of the two outputs: a trailing 't' gives an integer count times ten in
    /// _idur, anything else a float in _fDur. For example "5t" gives _idur 50 and _fDur 0, "2.5"
    /// gives _fDur 2.5 and _idur 0, and an empty string gives both 0.
    /// </summary>
    private static void ParseDuration(string d,out float _fDur,out int _idur) {
        _fDur = 0f;
        _idur = 0;
        if(d.IsEmpty<char>()) {
            return;
        }
        if(d[d.Length - 1] == 't') {
            d = d.Substring(0,d.Length - 1);
            _idur = int.Parse(d) * 10;
        } else {
            _fDur = float.Parse(d,System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
