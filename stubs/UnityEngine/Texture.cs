// Stand-in for UnityEngine's textures (Texture, Texture2D, TextureFormat, RenderTexture, Cubemap):
// pixels are kept, nothing is drawn. Texture2D encodes and decodes PNG for real (8-bit, not interlaced),
// since the game keeps player pictures as PNG in its save files.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		// Only a render texture can be resized.
		public virtual int width { get { return m_Width; } set { throw new Exception("not implemented"); } }
		public virtual int height { get { return m_Height; } set { throw new Exception("not implemented"); } }
	}

	public class RenderTexture : Texture
	{
		internal int depth;
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
		public override int width { set { m_Width = value; } }
		public override int height { set { m_Height = value; } }
	}

	public class Cubemap : Texture
	{
	}

	// Rows run bottom to top, as in the engine.
	public class Texture2D : Texture
	{
		Color32[] m_Pixels;

		/// <summary>
		/// The mipmap flag is taken but ignored here, and no mip levels are kept.
		/// </summary>
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height;
			this.format = format;
			m_Pixels = new Color32[width * height];
		}

		public TextureFormat format { get; private set; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = new Color32(ToByte(color.r), ToByte(color.g), ToByte(color.b), ToByte(color.a));
		}

		static byte ToByte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < m_Pixels.Length)
			{
				Debug.LogError("SetPixels32: array size must be at least width*height");
				return;
			}
			Array.Copy(colors, m_Pixels, m_Pixels.Length);
		}

		/// <summary>
		/// Empty in this stub: SetPixel and SetPixels32 already write into the stored pixels. In
		/// Unity, Apply is the call that uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[m_Width * 4 + 1];
				for (int y = m_Height - 1; y >= 0; y--)
				{
					for (int x = 0; x < m_Width; x++)
					{
						Color32 c = m_Pixels[y * m_Width + x];
						int i = 1 + x * 4;
						row[i] = c.r; row[i + 1] = c.g; row[i + 2] = c.b; row[i + 3] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(PngSignature, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, m_Width); BigEndian(ihdr, 4, m_Height);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Replaces size, format and pixels with the PNG's; false (texture unchanged) for data it cannot read.
		public bool LoadImage(byte[] data)
		{
			Color32[] pixels;
			int w, h;
			try
			{
				// Only PNG data can be read here. Unity's LoadImage also accepts JPEG, which gives
				// false in this stub.
				if (!DecodePng(data, out w, out h, out pixels)) return false;
			}
			catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				return false;
			}
			m_Width = w; m_Height = h; m_Pixels = pixels;
			format = TextureFormat.ARGB32;
			return true;
		}

		static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] s_Crc;

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static int ReadBigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		static uint Crc(byte[] type, byte[] data)
		{
			if (s_Crc == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				s_Crc = t;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in type) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4], t = System.Text.Encoding.ASCII.GetBytes(type);
			BigEndian(len, 0, data.Length);
			BigEndian(crc, 0, (int)Crc(t, data));
			s.Write(len, 0, 4); s.Write(t, 0, 4); s.Write(data, 0, data.Length); s.Write(crc, 0, 4);
		}

		static bool DecodePng(byte[] data, out int w, out int h, out Color32[] pixels)
		{
			w = h = 0; pixels = null;
			if (data == null || data.Length < 8) return false;
			for (int i = 0; i < 8; i++) if (data[i] != PngSignature[i]) return false;
			int depth = 0, colorType = 0, interlace = 0;
			byte[] palette = null, trns = null;
			MemoryStream idat = new MemoryStream();
			for (int at = 8; at + 8 <= data.Length;)
			{
				int len = ReadBigEndian(data, at);
				string type = System.Text.Encoding.ASCII.GetString(data, at + 4, 4);
				int body = at + 8;
				if (type == "IHDR")
				{
					w = ReadBigEndian(data, body); h = ReadBigEndian(data, body + 4);
					depth = data[body + 8]; colorType = data[body + 9]; interlace = data[body + 12];
				}
				else if (type == "PLTE") palette = data.AsSpan(body, len).ToArray();
				else if (type == "tRNS") trns = data.AsSpan(body, len).ToArray();
				else if (type == "IDAT") idat.Write(data, body, len);
				else if (type == "IEND") break;
				at = body + len + 4;
			}
			int channels;
			switch (colorType) { case 0: channels = 1; break; case 2: channels = 3; break; case 3: channels = 1; break; case 4: channels = 2; break; case 6: channels = 4; break; default: return false; }
			if (depth != 8 || interlace != 0 || w <= 0 || h <= 0 || (colorType == 3 && palette == null)) return false;

			int stride = w * channels;
			byte[] raw = new byte[(stride + 1) * h];
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int read = 0, n;
				while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
				if (read < raw.Length) return false;
			}
			byte[] prev = new byte[stride], cur = new byte[stride];
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				int filter = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int p;
					switch (filter)
					{
						case 0: p = 0; break;
						case 1: p = a; break;
						case 2: p = b; break;
						case 3: p = (a + b) / 2; break;
						case 4:
							int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
							p = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
							break;
						default: return false;
					}
					cur[i] = (byte)(cur[i] + p);
				}
				int row = (h - 1 - y) * w;
				for (int x = 0; x < w; x++)
				{
					int i = x * channels;
					Color32 px;
					switch (colorType)
					{
						case 0: px = new Color32(cur[i], cur[i], cur[i], 255); break;
						case 2: px = new Color32(cur[i], cur[i + 1], cur[i + 2], 255); break;
						case 3:
							int k = cur[i];
							px = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255);
							break;
						case 4: px = new Color32(cur[i], cur[i], cur[i], cur[i + 1]); break;
						default: px = new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]); break;
					}
					pixels[row + x] = px;
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			return true;
		}
	}
}
