using System.IO;

namespace SDF
{
	public class SdfByteArray : SdfTag {
		public SdfByteArray(string _name, byte[] _value)
		{
			TagType = SdfTagType.ByteArray;
			Name = _name;
			Value = _value;
		}
		
		public override void WritePayload(BinaryWriter bw)
        {
			byte[] b = (byte[])Value;
            // SdfReader reads this int back as the number of bytes.
            bw.Write(b.Length);
			bw.Write(b);
        }
		
	}
}
