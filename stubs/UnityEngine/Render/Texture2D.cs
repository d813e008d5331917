// Stand-in for the Unity engine's Texture2D and TextureFormat (pixels in memory, PNG/JPG through System.Drawing).
using System;
using System.IO;
using System.Runtime.InteropServices;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	// Row 0 is the bottom row, as in Unity.
	public class Texture2D : Texture
	{
		// 8-bit channels, as the formats used here hold them; RGB24 keeps no alpha (reads as 1).
		Color32[] pixels;
		TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// mipChain is ignored: only one level of pixels is kept, while Unity also allocates the
		/// mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Allocate(width, height);
		}

		// Unity fills a new texture with grey (205 in each channel).
		void Allocate(int width, int height)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			pixels = new Color32[w * h];
			Fill(new Color32(205, 205, 205, 205));
		}

		void Fill(Color32 c)
		{
			if (format == TextureFormat.RGB24) c.a = 255;
			for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
		}

		/// <summary>
		/// Alpha8 keeps all four channels here, while Unity's Alpha8 stores only alpha.
		/// </summary>
		Color32 Store(Color c)
		{
			Color32 p = c;
			if (format == TextureFormat.RGB24) p.a = 255;
			return p;
		}

		public bool Resize(int width, int height)
		{
			Allocate(width, height);
			return true;
		}

		// Outside the texture the coordinates repeat (the default wrap mode).
		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0) return Color.clear;
			x %= w; if (x < 0) x += w;
			y %= h; if (y < 0) y += h;
			return pixels[y * w + x];
		}

		public Color[] GetPixels() { return GetPixels(0, 0, w, h); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = pixels[(y + j) * w + x + i];
			return result;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = Store(color);
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: size of data to be filled was larger than array");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		// The pixels live only in memory: nothing to upload.
		public void Apply(bool updateMipmaps = true) { }

		// Reads RenderTexture.active (or the screen): the renderer is not rebuilt, so the pixels read are blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.clear);
		}

		// PNG or JPG only, as Unity; the texture takes the image's size, PNG as ARGB32 and JPG as RGB24.
		public bool LoadImage(byte[] data)
		{
			// When this returns false the texture keeps its old pixels and size, while Unity swaps
			// in a small question-mark image.
			if (data == null || data.Length < 4) return false;
			bool png = data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			bool jpg = data[0] == 0xFF && data[1] == 0xD8;
			if (!png && !jpg) return false;
			try
			{
				using (var stream = new MemoryStream(data))
				using (var bitmap = new SD.Bitmap(stream))
				{
					int bw = bitmap.Width, bh = bitmap.Height;
					var raw = new byte[bw * 4];
					var loaded = new Color32[bw * bh];
					SDI.BitmapData locked = bitmap.LockBits(new SD.Rectangle(0, 0, bw, bh), SDI.ImageLockMode.ReadOnly, SDI.PixelFormat.Format32bppArgb);
					try
					{
						for (int row = 0; row < bh; row++)
						{
							Marshal.Copy(locked.Scan0 + row * locked.Stride, raw, 0, raw.Length);
							int y = bh - 1 - row;
							for (int x = 0; x < bw; x++)
								loaded[y * bw + x] = new Color32(raw[x * 4 + 2], raw[x * 4 + 1], raw[x * 4], jpg ? (byte)255 : raw[x * 4 + 3]);
						}
					}
					finally { bitmap.UnlockBits(locked); }
					format = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
					w = bw;
					h = bh;
					pixels = loaded;
				}
				return true;
			}
			catch (Exception) { return false; }
		}

		public byte[] EncodeToPNG() { return Encode(SDI.ImageFormat.Png, null); }

		public byte[] EncodeToJPG(int quality)
		{
			var parameters = new SDI.EncoderParameters(1);
			parameters.Param[0] = new SDI.EncoderParameter(SDI.Encoder.Quality, (long)Math.Clamp(quality, 1, 100));
			return Encode(SDI.ImageFormat.Jpeg, parameters);
		}

		byte[] Encode(SDI.ImageFormat imageFormat, SDI.EncoderParameters parameters)
		{
			if (w == 0 || h == 0) return null;
			bool alpha = imageFormat.Equals(SDI.ImageFormat.Png) && format != TextureFormat.RGB24;
			using (var bitmap = new SD.Bitmap(w, h, alpha ? SDI.PixelFormat.Format32bppArgb : SDI.PixelFormat.Format24bppRgb))
			{
				int bytesPerPixel = alpha ? 4 : 3;
				var raw = new byte[w * bytesPerPixel];
				SDI.BitmapData locked = bitmap.LockBits(new SD.Rectangle(0, 0, w, h), SDI.ImageLockMode.WriteOnly, bitmap.PixelFormat);
				try
				{
					for (int row = 0; row < h; row++)
					{
						int y = h - 1 - row;
						for (int x = 0; x < w; x++)
						{
							Color32 p = pixels[y * w + x];
							raw[x * bytesPerPixel] = p.b;
							raw[x * bytesPerPixel + 1] = p.g;
							raw[x * bytesPerPixel + 2] = p.r;
							if (alpha) raw[x * 4 + 3] = p.a;
						}
						Marshal.Copy(raw, 0, locked.Scan0 + row * locked.Stride, raw.Length);
					}
				}
				finally { bitmap.UnlockBits(locked); }
				using (var stream = new MemoryStream())
				{
					if (parameters == null) bitmap.Save(stream, imageFormat);
					else
					{
						SDI.ImageCodecInfo codec = Array.Find(SDI.ImageCodecInfo.GetImageEncoders(), c => c.FormatID == imageFormat.Guid);
						bitmap.Save(stream, codec, parameters);
					}
					return stream.ToArray();
				}
			}
		}

		internal override Object CloneObject()
		{
			var copy = (Texture2D)FreshCopy();
			copy.pixels = (Color32[])pixels.Clone();
			return copy;
		}
	}
}
