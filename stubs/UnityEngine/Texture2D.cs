// Stand-in for the engine: an image asset; one made in code or read from a PNG file keeps its pixels, any other one loaded is a blank placeholder of no size.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color[] pixels = new Color[0];

		public Texture2D()
		{
		}

		/// <summary>
		/// Unlike Unity, which uses the format and mipmap flag to pick the pixel layout and build
		/// mip levels, this stub ignores both and always holds one Color per pixel.
		/// </summary>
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

		/// <summary>
		/// Packs the textures side by side into this one and gives each one's place in it, 0..1.
		/// </summary>
		public Rect[] PackTextures(Texture2D[] _textures, int _padding)
		{
			// Unlike Unity, which arranges the textures in an atlas under a maximum size, this
			// stub sets them in one row left to right, each followed by _padding empty columns,
			// with no size limit. For example, widths 4 and 6 with padding 2 give a texture 14
			// pixels wide, with the textures starting at x 0 and 6 (0 and 6/14 in the rects).
			int width = 0;
			int height = 0;
			foreach (Texture2D t in _textures)
			{
				width += t.width + _padding;
				height = System.Math.Max(height, t.height);
			}
			this.width = width;
			this.height = height;
			this.pixels = new Color[width * height];
			Rect[] rects = new Rect[_textures.Length];
			int x = 0;
			for (int i = 0; i < _textures.Length; i++)
			{
				Texture2D t = _textures[i];
				for (int y = 0; y < t.height; y++)
				{
					System.Array.Copy(t.pixels, y * t.width, this.pixels, x + y * width, t.width);
				}
				rects[i] = new Rect((float)x / width, 0f, (float)t.width / width, (float)t.height / height);
				x += t.width + _padding;
			}
			return rects;
		}

		/// <summary>
		/// Unity uploads the pixels to the graphics card here; this stub only keeps them in memory,
		/// so both overloads do nothing.
		/// </summary>
		public void Apply(bool _updateMipmaps)
		{
		}

		public void Apply()
		{
		}

		public Color32[] GetPixels32()
		{
			Color32[] colors = new Color32[this.pixels.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = this.pixels[i];
			}
			return colors;
		}

		public void SetPixels32(Color32[] _colors)
		{
			for (int i = 0; i < _colors.Length && i < this.pixels.Length; i++)
			{
				this.pixels[i] = _colors[i];
			}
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

		/// <summary>
		/// A texture from a PNG file of 8-bit RGB or RGBA rows, with any of the row filters.
		/// </summary>
		internal static Texture2D FromPNG(byte[] _png)
		{
			int pos = 8;
			int width = 0;
			int height = 0;
			int channels = 4;
			System.IO.MemoryStream idat = new System.IO.MemoryStream();
			while (pos + 8 <= _png.Length)
			{
				int length = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(new System.ReadOnlySpan<byte>(_png, pos, 4));
				string type = System.Text.Encoding.ASCII.GetString(_png, pos + 4, 4);
				if (type == "IHDR")
				{
					width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(new System.ReadOnlySpan<byte>(_png, pos + 8, 4));
					height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(new System.ReadOnlySpan<byte>(_png, pos + 12, 4));
					channels = (_png[pos + 17] == 2) ? 3 : 4;
				}
				else if (type == "IDAT")
				{
					idat.Write(_png, pos + 8, length);
				}
				pos += length + 12;
			}
			idat.Position = 0;
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zlib = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionMode.Decompress))
			{
				zlib.CopyTo(raw);
			}
			byte[] data = raw.ToArray();
			int stride = width * channels;
			byte[] prev = new byte[stride];
			Texture2D tex = new Texture2D(width, height);
			for (int y = 0; y < height; y++)
			{
				int filter = data[y * (stride + 1)];
				byte[] row = new byte[stride];
				System.Array.Copy(data, y * (stride + 1) + 1, row, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = (i >= channels) ? row[i - channels] : 0;
					int b = prev[i];
					int c = (i >= channels) ? prev[i - channels] : 0;
					int p = a + b - c;
					int pred = (filter == 1) ? a : (filter == 2) ? b : (filter == 3) ? ((a + b) / 2) : (filter == 4) ? ((System.Math.Abs(p - a) <= System.Math.Abs(p - b) && System.Math.Abs(p - a) <= System.Math.Abs(p - c)) ? a : (System.Math.Abs(p - b) <= System.Math.Abs(p - c) ? b : c)) : 0;
					row[i] = (byte)(row[i] + pred);
				}
				for (int x = 0; x < width; x++)
				{
					tex.pixels[x + (height - 1 - y) * width] = new Color(row[x * channels] / 255f, row[x * channels + 1] / 255f, row[x * channels + 2] / 255f, (channels == 4) ? (row[x * channels + 3] / 255f) : 1f);
				}
				prev = row;
			}
			return tex;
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
