// Stand-in for the engine: an image asset; one made in code keeps its pixels, one loaded is a blank placeholder of no size.
namespace UnityEngine
{
	public class Texture2D : Object
	{
		public FilterMode filterMode;

		private Color[] pixels = new Color[0];

		public Texture2D()
		{
		}

		public Texture2D(int _width, int _height) : this(_width, _height, default(TextureFormat), true)
		{
		}

		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap)
		{
			this.width = _width;
			this.height = _height;
			this.pixels = new Color[_width * _height];
		}

		public int width { get; private set; }

		public int height { get; private set; }

		public void SetPixel(int _x, int _y, Color _color)
		{
			if (_x >= 0 && _x < this.width && _y >= 0 && _y < this.height)
			{
				this.pixels[_x + _y * this.width] = _color;
			}
		}

		/// <summary>
		/// Row by row from the bottom up.
		/// </summary>
		public Color[] GetPixels()
		{
			return (Color[])this.pixels.Clone();
		}

		public void Apply(bool _updateMipmaps)
		{
		}

		public void Apply()
		{
		}

		/// <summary>
		/// Row by row from the bottom up, as GetPixels gives them.
		/// </summary>
		public void SetPixels(Color[] _colors)
		{
			System.Array.Copy(_colors, this.pixels, System.Math.Min(_colors.Length, this.pixels.Length));
		}

		/// <summary>
		/// The pixels as a PNG file: 8-bit RGBA rows, top row first, each unfiltered, in one zlib stream.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zlib = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				for (int y = this.height - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);
					for (int x = 0; x < this.width; x++)
					{
						Color c = this.pixels[x + y * this.width];
						zlib.Write(new byte[] { Texture2D.toByte(c.r), Texture2D.toByte(c.g), Texture2D.toByte(c.b), Texture2D.toByte(c.a) }, 0, 4);
					}
				}
			}
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(new System.Span<byte>(header, 0, 4), this.width);
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(new System.Span<byte>(header, 4, 4), this.height);
			Texture2D.writeChunk(png, "IHDR", header);
			Texture2D.writeChunk(png, "IDAT", raw.ToArray());
			Texture2D.writeChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte toByte(float _v)
		{
			return (byte)(Mathf.Clamp01(_v) * 255f + 0.5f);
		}

		// Length, type, data and the CRC-32 of type and data.
		private static void writeChunk(System.IO.MemoryStream _png, string _type, byte[] _data)
		{
			byte[] buf = new byte[_data.Length + 12];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(new System.Span<byte>(buf, 0, 4), _data.Length);
			System.Text.Encoding.ASCII.GetBytes(_type, 0, 4, buf, 4);
			System.Array.Copy(_data, 0, buf, 8, _data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < buf.Length - 4; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++)
				{
					crc = ((crc & 1u) != 0u) ? (0xEDB88320u ^ (crc >> 1)) : (crc >> 1);
				}
			}
			System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(new System.Span<byte>(buf, buf.Length - 4, 4), ~crc);
			_png.Write(buf, 0, buf.Length);
		}
	}
}
