/*
 * Rebuilds a name-keyed tag dictionary from a stream written by SdfWriter, starting at the
 * stream's current position. Each record is a type byte, a short name length, the name as a
 * length-prefixed string, then a payload whose layout depends on the type. Records are read until
 * the position reaches the stream length.
 */
using System.Collections.Generic;
using System.IO;

namespace SDF
{
    public static class SdfReader  {
        public static Dictionary<string, SdfTag> Read(FileStream fs)
        {
            Dictionary<string, SdfTag> sdfTags = new Dictionary<string, SdfTag>();
            BinaryReader br = new BinaryReader(fs);

            try
            {
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    var tagType = (SdfTagType)br.ReadByte();
                    // This short repeats the name length; ReadString uses its own prefix, so the
                    // value is read only to stay aligned.
                    short nameLength = br.ReadInt16();
                    string name = br.ReadString();
                    // A type byte that matches no branch consumes only its header before the next
                    // record is read.
                    if (tagType == SdfTagType.Float)
                    {
                        var sdfFloat = new SdfFloat(name, br.ReadSingle());
                        sdfTags.Add(name, sdfFloat);
                    }
                    else if (tagType == SdfTagType.Int)
                    {
                        var sdfInt = new SdfInt(name, br.ReadInt32());
                        sdfTags.Add(name, sdfInt);
                    }
                    else if (tagType == SdfTagType.String)
                    {
                        // As with the name, this short is skipped; the text is passed through
                        // GameUtils.DecodeBase64, mirroring EncodeBase64 in SdfString.
                        short stringLength = br.ReadInt16();
                        var sdfString = new SdfString(name, GameUtils.DecodeBase64(br.ReadString()));
                        sdfTags.Add(name, sdfString);
                    }
                    else if (tagType == SdfTagType.Binary)
                    {
                        short stringLength = br.ReadInt16();
                        var sdfBinary = new SdfBinary(name, GameUtils.DecodeBase64(br.ReadString()));
                        sdfTags.Add(name, sdfBinary);
                    }
                    else if (tagType == SdfTagType.Bool)
                    {
                        var sdfBool = new SdfBool(name, br.ReadBoolean());
                        sdfTags.Add(name, sdfBool);
                    }
                    else if (tagType == SdfTagType.ByteArray)
                    {
                        // Unlike the name and string prefixes, this int is the actual byte count
                        // to read.
                        int byteArrayLength = br.ReadInt32();
                        byte[] bytes = br.ReadBytes(byteArrayLength);
                        var sdfByteArray = new SdfByteArray(name, bytes);
                        sdfTags.Add(name, sdfByteArray);
                    }
                }
            }
            catch { }

            // Any exception in the loop, such as Add on a duplicate name or a record cut short at
            // the end of the stream, is swallowed above, so this returns the tags parsed before
            // it.
            return sdfTags;
        }
    }
}
