// Stand-in for the Unity engine: no renderer; materials, textures (real PNG encoding), text, GUI and sound keep state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum TextureWrapMode { Clamp }
	public enum FilterMode { Bilinear }
	public enum TextAlignment { }
	public enum TextAnchor { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Material() { name = "Material"; }
		public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); mainTexture = source.mainTexture; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
		public void SetColor(string property, Color c) => colors[property] = c;
	}

	public class Texture : Object
	{
		public int width, height, anisoLevel = 1;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipmap argument is ignored in this stub, which keeps only the size and format; Unity
		/// builds a mip chain for the texture when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, whose Apply uploads the SetPixel changes to the
		/// GPU; here those changes are already in the pixel array that EncodeToPNG reads.
		/// </summary>
		public void Apply() { }
		// No renderer: the screen read back is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		// Reads the size of a PNG or JPEG; the pixels stay blank (no image decoding).
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					int m = data[i + 1];
					if (m >= 0xC0 && m <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + ((data[i + 2] << 8) | data[i + 3]);
				}
			}
			if (w <= 0 || h <= 0 || w > 16384 || h > 16384) { Resize(8, 8); return false; }
			Resize(w, h);
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
			return true;
		}
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						var p = pixels[y * width + x];
						z.WriteByte(p.r); z.WriteByte(p.g); z.WriteByte(p.b);
						if (alpha) z.WriteByte(p.a);
					}
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			Be(ihdr, 0, width); Be(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Be(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4];
			Be(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	public class Renderer : Component
	{
		Material shared, own;
		public bool enabled = true;
		public Material material { get => own ?? (own = shared == null ? new Material() : new Material(shared)); set { own = value; } }
		internal override void CopyFrom(Component src) { var r = (Renderer)src; shared = r.own ?? r.shared; own = null; }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text = "";
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	public static class GUI
	{
		// True in the OnGUI of the frame the host's click is released inside the rect (GUI y runs down from the top).
		public static bool Button(Rect r, string text) => Input.up && r.Contains(new Vector2(Input.mouse.x, Screen.height - Input.mouse.y));
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		/// <summary>
		/// Plays nothing in this stub, unlike Unity, which starts playing the source's clip.
		/// </summary>
		public void Play() { }
		/// <summary>
		/// Ignores all its arguments in this stub, unlike Unity, which creates a temporary audio
		/// source at the position that plays the clip and then removes itself.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
}
