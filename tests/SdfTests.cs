/*
 * Round-trips tags through SdfWriter.Write and SdfReader.Read over a temporary file, first whole
 * and then with its last three bytes cut off. The first test matches each tag by name and compares
 * its runtime type, TagType and Value. The second checks that the reader gives back what it parsed
 * before the cut instead of failing outright.
 */
using System.Collections.Generic;
using System.IO;
using SDF;
using Xunit;

public class SdfTests
{
	[Fact]
	public void WriterThenReaderGivesBackEveryTagTypeAndValue()
	{
		string path = Path.GetTempFileName();
		Dictionary<string, SdfTag> tags = new Dictionary<string, SdfTag>();
		tags.Add("i", new SdfInt("i", -42));
		tags.Add("f", new SdfFloat("f", 1.5f));
		tags.Add("b", new SdfBool("b", true));
		tags.Add("s", new SdfString("s", "héllo world"));
		tags.Add("bin", new SdfBinary("bin", "raw text"));
		tags.Add("bytes", new SdfByteArray("bytes", new byte[] { 1, 2, 255 }));
		// A 40000-byte array, so the round trip covers a long array as well as the three-byte one
		// above.
		tags.Add("big", new SdfByteArray("big", new byte[40000]));
		using (FileStream fs = File.Create(path))
		{
			SdfWriter.Write(fs, tags);
		}
		Dictionary<string, SdfTag> read;
		using (FileStream fs = File.OpenRead(path))
		{
			read = SdfReader.Read(fs);
		}
		Assert.Equal(tags.Count, read.Count);
		foreach (SdfTag tag in tags.Values)
		{
			Assert.Equal(tag.GetType(), read[tag.Name].GetType());
			Assert.Equal(tag.TagType, read[tag.Name].TagType);
			Assert.Equal(tag.Value, read[tag.Name].Value);
		}
	}

	[Fact]
	public void TruncatedFileKeepsTheTagsReadBeforeTheBreak()
	{
		string path = Path.GetTempFileName();
		Dictionary<string, SdfTag> tags = new Dictionary<string, SdfTag>();
		tags.Add("a", new SdfInt("a", 7));
		tags.Add("s", new SdfString("s", "cut off"));
		using (FileStream fs = File.Create(path))
		{
			SdfWriter.Write(fs, tags);
			// The test expects the int tag alone back, so the cut has to fall inside the string
			// tag, which comes after it in the written bytes.
			fs.SetLength(fs.Length - 3);
		}
		using (FileStream fs = File.OpenRead(path))
		{
			Dictionary<string, SdfTag> read = SdfReader.Read(fs);
			Assert.Single(read);
			Assert.Equal(7, read["a"].Value);
		}
	}
}
