// Stand-in for the Unity engine: textures (Texture2D keeps its size and pixels; nothing is drawn or decoded)
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height, anisoLevel = 1;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		byte[] image;

		internal Texture2D() : this(0, 0)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// The format and mipmap arguments are ignored; pixels are kept as Color values whatever
		/// format is asked for.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		// Coordinates outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y) =>
			pixels.Length == 0 ? default(Color) : pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && x < width && y >= 0 && y < height)
				pixels[y * width + x] = color;
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();

		public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));

		public void Apply()
		{
		}

		// Keeps the image bytes undecoded; EncodeToPNG gives them back.
		public bool LoadImage(byte[] data)
		{
			// Width and height stay as they were, while Unity resizes the texture to the loaded
			// image.
			image = data;
			return true;
		}

		public byte[] EncodeToPNG() => image ?? new byte[0];
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth)
		{
		}

		public static RenderTexture GetTemporary(int width, int height, int depth) => new RenderTexture(width, height, depth);

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Cubemap : Texture
	{
	}
}
