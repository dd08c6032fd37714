/*
 * Holds a named int tag whose payload is four bytes, read back by SdfReader with ReadInt32.
 */
using System.IO;

namespace SDF
{
    public class SdfInt : SdfTag {

        public SdfInt(string _name, int _value)
        {
            TagType = SdfTagType.Int;
            Name = _name;
            Value = _value;
        }

        public override void WritePayload(BinaryWriter bw)
        {
            bw.Write((int)this.Value);
        }
    }
}
