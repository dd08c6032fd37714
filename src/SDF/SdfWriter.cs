/*
 * Writes each tag as a type byte, a short name length, a length-prefixed name and the tag's own
 * payload, starting from the stream's beginning, then flushes.
 */
using System.Collections.Generic;
using System.IO;



namespace SDF
{
	public static class SdfWriter  {
		public static void Write(FileStream fs, Dictionary<string, SdfTag> sdfTags)
		{
			BinaryWriter bw = new BinaryWriter(fs);
	
			bw.Seek(0, SeekOrigin.Begin);
			foreach (string key in sdfTags.Keys)
			{
				SdfTag tag = sdfTags[key];
				bw.Write((byte)tag.TagType);
				bw.Write((short)tag.Name.Length);
				bw.Write(tag.Name);
				tag.WritePayload(bw);
			}
            bw.Flush();
        }
		
	}
}
