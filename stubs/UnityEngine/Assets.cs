// Stand-in for the Unity engine: assets (TextAsset, Texture, Texture2D with a PNG encoder, Sprite, Material, AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; private set; } = "";
		internal TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;
		byte[] png;
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) {
			this.width = Math.Max(1, width);
			this.height = Math.Max(1, height);
			pixels = new Color[this.width * this.height];
		}
		/// <summary>
		/// Format and mipmap flag are dropped here, so EncodeToPNG always writes RGBA; Unity keeps
		/// the format, and an RGB24 texture encodes without alpha.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// A texture read from a PNG file: EncodeToPNG gives the file's bytes until a pixel is set.
		internal static Texture2D FromPNG(byte[] bytes) {
			int w = bytes.Length >= 24 ? ReadInt(bytes, 16) : 1, h = bytes.Length >= 24 ? ReadInt(bytes, 20) : 1;
			return new Texture2D(w, h) { png = bytes };
		}
		static int ReadInt(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			pixels[y * width + x] = color;
			png = null;
		}
		public void Apply() { }
		public byte[] EncodeToPNG() {
			if (png != null) return (byte[])png.Clone();
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				// PNG rows run top-down; row 0 of the texture is its bottom row.
				for (int row = height - 1; row >= 0; row--) {
					z.WriteByte(0);
					for (int x = 0; x < width; x++) {
						Color c = pixels[row * width + x];
						z.WriteByte(Byte(c.r)); z.WriteByte(Byte(c.g)); z.WriteByte(Byte(c.b)); z.WriteByte(Byte(c.a));
					}
				}
			}
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 6;
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(o, "IHDR", header);
			Chunk(o, "IDAT", raw.ToArray());
			Chunk(o, "IEND", Array.Empty<byte>());
			return o.ToArray();
		}
		static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255);
		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] data) {
			var b = new byte[12 + data.Length];
			WriteInt(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			WriteInt(b, 8 + data.Length, (int)Crc32(b, 4, 4 + data.Length));
			o.Write(b);
		}
		static uint[] crcTable;
		static uint Crc32(byte[] b, int start, int count) {
			if (crcTable == null) {
				var t = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class Sprite : Object {
		/// <summary>
		/// Both can be set in this stub; in Unity, rect and pixelsPerUnit are read-only, fixed when
		/// the sprite is created.
		/// </summary>
		public Rect rect { get; set; }
		public float pixelsPerUnit { get; set; } = 100;
	}

	public class Material : Object {
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class AudioClip : Object {
	}
}
