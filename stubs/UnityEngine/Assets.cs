// Stand-in for the Unity engine's assets: textures (plain pixel arrays), sprites, materials, audio clips and asset
// bundles. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum SpriteMeshType { Tight }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Resize(width, height);
		}

		public bool Resize(int w, int h)
		{
			base.width = w;
			base.height = h;
			m_Pixels = new Color[w * h];
			return true;
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}
		public Color32[] GetPixels32() { return Array.ConvertAll(m_Pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { m_Pixels = Array.ConvertAll(colors, c => (Color)c); }
		public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Copies nothing and leaves the pixels as they were, where Unity reads from the active
		/// render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] GetRawTextureData()
		{
			int bpp = format == TextureFormat.RGB24 ? 3 : 4;
			byte[] data = new byte[m_Pixels.Length * bpp];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				Color32 c = m_Pixels[i];
				if (format == TextureFormat.ARGB32)
				{
					data[i * 4] = c.a; data[i * 4 + 1] = c.r; data[i * 4 + 2] = c.g; data[i * 4 + 3] = c.b;
					continue;
				}
				data[i * bpp] = c.r; data[i * bpp + 1] = c.g; data[i * bpp + 2] = c.b;
				if (bpp == 4)
					data[i * bpp + 3] = c.a;
			}
			return data;
		}
		public void LoadRawTextureData(byte[] data)
		{
			int bpp = format == TextureFormat.RGB24 ? 3 : 4;
			for (int i = 0; i < m_Pixels.Length && (i + 1) * bpp <= data.Length; i++)
				m_Pixels[i] = format == TextureFormat.ARGB32 ? new Color32(data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3], data[i * 4])
					: new Color32(data[i * bpp], data[i * bpp + 1], data[i * bpp + 2], bpp == 4 ? data[i * bpp + 3] : (byte)255);
		}

		/// <summary>A plain image file: an 8-byte size header and raw RGBA bytes.</summary>
		public byte[] EncodeToPNG()
		{
			TextureFormat f = format;
			format = TextureFormat.RGBA32;
			byte[] raw = GetRawTextureData();
			format = f;
			byte[] data = new byte[8 + raw.Length];
			BitConverter.GetBytes(width).CopyTo(data, 0);
			BitConverter.GetBytes(height).CopyTo(data, 4);
			raw.CopyTo(data, 8);
			return data;
		}
		/// <summary>
		/// Ignores quality and writes the same plain format as EncodeToPNG, not a JPEG.
		/// </summary>
		public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 8)
				return false;
			int w = BitConverter.ToInt32(data, 0), h = BitConverter.ToInt32(data, 4);
			// Data not in this stub's own format, a real PNG or JPEG included, gives an 8×8
			// texture of zeroed colours. Unity decodes PNG and JPEG and shows a small
			// question-mark image for data it can't read.
			if (w <= 0 || h <= 0 || data.Length != 8 + w * h * 4)
			{
				Resize(8, 8);
				return true;
			}
			TextureFormat f = format;
			Resize(w, h);
			format = TextureFormat.RGBA32;
			LoadRawTextureData(data.Skip(8).ToArray());
			format = f;
			return true;
		}
	}

	public enum RenderTextureFormat { ARGB32 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		public void Release() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }

		public Sprite()
		{
			texture = new Texture2D(4, 4);
			rect = new Rect(0, 0, 4, 4);
		}

		/// <summary>
		/// pixelsPerUnit, extrude and meshType are ignored, while Unity uses pixelsPerUnit to size
		/// the sprite in world units.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? string.Empty : texture.name };
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public Material() { }
	}

	public class AudioClip : Object
	{
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get; internal set; }
	}

	/// <summary>
	/// A bundle file is plain text: one asset a line, "Sprite name", "Texture2D name", "AudioClip name" or
	/// "TextAsset name"; each stands for a blank placeholder of that kind and name.
	/// </summary>
	public class AssetBundle : Object
	{
		readonly List<Object> m_Assets = new List<Object>();

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Trim().Split(new[] { ' ' }, 2);
				if (parts.Length < 2)
					continue;
				Object asset = parts[0] == "Sprite" ? new Sprite() : parts[0] == "Texture2D" ? new Texture2D(4, 4)
					: parts[0] == "AudioClip" ? new AudioClip() : (Object)new TextAsset(string.Empty);
				asset.name = parts[1];
				bundle.m_Assets.Add(asset);
			}
			return bundle;
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			// Loads at once and is done on return, unlike Unity, which loads over later frames.
			return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true };
		}
		public Object[] LoadAllAssets() { return m_Assets.ToArray(); }
		public AssetBundleRequest LoadAllAssetsAsync() { return new AssetBundleRequest { allAssets = LoadAllAssets(), isDone = true }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
