/*
 * Holds damage multipliers keyed by group name. They are filled from properties whose keys carry a
 * DamageBonus prefix and can be saved to or loaded from a binary stream. Get falls back to 1 for
 * any group with no entry.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Collections.Generic;

public class DamageMultiplier
{
    public DamageMultiplier() {}

    public DamageMultiplier(DynamicProperties _properties, string _prefix)
    {
        if (_prefix == null)
        {
            _prefix = string.Empty;
        }
        // The prefix is made to end in a dot, so "Item" becomes "Item.DamageBonus.", and a null or
        // empty prefix becomes just "DamageBonus.".
        if (_prefix.Length > 0 && !_prefix.EndsWith("."))
        {
            _prefix += ".";
        }
        _prefix += "DamageBonus.";
        using (Dictionary<string, string>.KeyCollection.Enumerator enumerator = _properties.Values.Keys.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                string key = enumerator.Current;
                if (key.StartsWith(_prefix))
                {
                    // The part of the key after the prefix is the group, so
                    // "Item.DamageBonus.head" with value "1.5" stores 1.5 under "head".
                    string item = key.Substring(_prefix.Length);
                    float value = GameUtils.ParseFloat(_properties.Values[key]);
                    this.SetMultiplier(item, value);
                }
            }
        }
    }

    private void SetMultiplier(string group, float value)
    {
        this.multipliers[group] = value;
    }

    public float Get(string _group)
    {
        if (_group == null || this.multipliers == null || !this.multipliers.ContainsKey(_group))
        {
            // 1 is the neutral factor, so an unknown or null group leaves damage unchanged.
            return 1f;
        }
        return this.multipliers[_group];
    }

    public void Read(BinaryReader _br)
    {
        this.multipliers.Clear();
        // The layout matches Write: an Int16 count, then each group string followed by its float.
        // Add throws if the same group name appears twice.
        short num = _br.ReadInt16();
        for (int i = 0; i < (int)num; i++)
        {
            string key = _br.ReadString();
            float value = _br.ReadSingle();
            this.multipliers.Add(key, value);
        }
    }

    public void Write(BinaryWriter _bw)
    {
        _bw.Write((short)this.multipliers.Count);
        using (Dictionary<string, float>.KeyCollection.Enumerator enumerator = this.multipliers.Keys.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                string text = enumerator.Current;
                _bw.Write(text);
                _bw.Write(this.multipliers[text]);
            }
        }
    }

    private const string PropDamageBonus = "DamageBonus.";

    private Dictionary<string, float> multipliers = new Dictionary<string, float>();
}
