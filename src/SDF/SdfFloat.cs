/*
 * Holds a named float tag whose payload is the value as four bytes, read back by SdfReader with
 * ReadSingle.
 */
using System.IO;

namespace SDF
{
    public class SdfFloat : SdfTag  {

        public SdfFloat (string _name, float _value)
        {
            TagType = SdfTagType.Float;
            Name = _name;
            Value = _value;
        }

        public override void WritePayload(BinaryWriter bw)
        {
            bw.Write((float)this.Value);
        }
    }
}
