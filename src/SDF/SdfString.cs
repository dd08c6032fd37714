/*
 * Defines string and binary tags that share one payload layout: a short holding the length of the
 * GameUtils.EncodeBase64 text, then that text as a length-prefixed string. SdfReader skips the
 * short and decodes the text.
 */
using System.IO;

namespace SDF
{
    public class SdfString : SdfTag {

        public SdfString(string _name, string _value)
        {
            TagType = SdfTagType.String;
            Name = _name;
            Value = _value;
        }

        public override void WritePayload(BinaryWriter bw)
        {
            bw.Write((short)GameUtils.EncodeBase64(this.Value.ToString()).Length);
            bw.Write(GameUtils.EncodeBase64(this.Value.ToString()));
        }
    }


    /// <summary>
    /// Same encoding as SdfString; only the type code differs, and that code is how the reader
    /// tells the two apart.
    /// </summary>
    public class SdfBinary : SdfTag
    {

        public SdfBinary(string _name, string _value)
        {
            TagType = SdfTagType.Binary;
            Name = _name;
            Value = _value;
        }

        public override void WritePayload(BinaryWriter bw)
        {
            bw.Write((short)GameUtils.EncodeBase64(this.Value.ToString()).Length);
            bw.Write(GameUtils.EncodeBase64((string)this.Value));
        }
    }

}
