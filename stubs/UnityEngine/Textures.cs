// Stand-in for the Unity engine's Texture2D pixel and file members: image headers read (PNG, JPEG), JPEG written (8x8 block colours).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public partial class Texture2D
	{
		/// <summary>
		/// The format and mipChain arguments are ignored in this stub, unlike Unity, which creates
		/// the texture in the given format and with mipmaps when mipChain is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		internal byte[] fileBytes;

		// Takes the size from the PNG or JPEG header and keeps the bytes; the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') { w = BE(data, 16, 4); h = BE(data, 20, 4); }
			else if (data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BE(data, i + 2, 2))
				{
					int m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = BE(data, i + 5, 2); w = BE(data, i + 7, 2); break; }
				}
			if (w <= 0 || h <= 0) return false;
			width = w; height = h; fileBytes = data;
			return true;
		}
		static int BE(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[at + i]; return v; }

		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		/// <summary>
		/// The mip level is ignored here and the full-size pixels come back, unlike Unity, which
		/// returns that mip level's smaller array.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public void SetPixels(Color[] colors) { if (colors.Length == width * height) Pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Apply here only drops the kept file bytes, unlike Unity, which uploads the changed
		/// pixels to the graphics card.
		/// </summary>
		public void Apply() { fileBytes = null; }
		// Copies a rectangle of the active render texture into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var rt = RenderTexture.active;
			if (rt == null) return;
			var s = rt.Pixels; var d = Pixels;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (sx < rt.width && sy < rt.height && dx < width && dy < height) d[dy * width + dx] = s[sy * rt.width + sx];
				}
		}

		// Baseline JPEG holding each 8x8 block's mean colour (DC terms only).
		public byte[] EncodeToJPG()
		{
			var o = new MemoryStream();
			void W(params int[] b) { foreach (var x in b) o.WriteByte((byte)x); }
			int[] dcBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
			W(0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0); for (int i = 0; i < 64; i++) W(1);
			W(0xFF, 0xC0, 0, 17, 8, height >> 8, height & 255, width >> 8, width & 255, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0);
			W(0xFF, 0xC4, 0, 49, 0x00); W(dcBits); for (int i = 0; i < 12; i++) W(i);
			W(0x10, 1); for (int i = 1; i < 16; i++) W(0); W(0);
			W(0xFF, 0xDA, 0, 12, 3, 1, 0, 2, 0, 3, 0, 0, 63, 0);
			var codes = new List<(int code, int len)>();
			for (int len = 1, code = 0; len <= 16; len++, code <<= 1) for (int k = 0; k < dcBits[len - 1]; k++) codes.Add((code++, len));
			int acc = 0, n = 0;
			void Bits(int v, int len) { for (int i = len - 1; i >= 0; i--) { acc = acc << 1 | (v >> i & 1); if (++n == 8) { W(acc); if (acc == 0xFF) W(0); acc = n = 0; } } }
			var px = Pixels; var pred = new int[3];
			for (int by = 0; by < height; by += 8)
				for (int bx = 0; bx < width; bx += 8)
				{
					var sum = new double[3];
					for (int y = by; y < by + 8; y++)
						for (int x = bx; x < bx + 8; x++)
						{
							var c = px[(height - 1 - Math.Min(y, height - 1)) * width + Math.Min(x, width - 1)];
							double r = c.r * 255, g = c.g * 255, b = c.b * 255;
							sum[0] += 0.299 * r + 0.587 * g + 0.114 * b - 128; sum[1] += -0.1687 * r - 0.3313 * g + 0.5 * b; sum[2] += 0.5 * r - 0.4187 * g - 0.0813 * b;
						}
					for (int k = 0; k < 3; k++)
					{
						int dc = (int)Math.Round(sum[k] / 8), diff = dc - pred[k], size = 0; pred[k] = dc;
						for (int a = Math.Abs(diff); a > 0; a >>= 1) size++;
						Bits(codes[size].code, codes[size].len);
						Bits(diff < 0 ? diff + (1 << size) - 1 : diff, size);
						Bits(0, 1);
					}
				}
			if (n > 0) Bits((1 << (8 - n)) - 1, 8 - n);
			W(0xFF, 0xD9);
			return o.ToArray();
		}
	}
}
