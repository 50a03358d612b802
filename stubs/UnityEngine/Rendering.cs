// Stand-in for the Unity engine: renderers, sprites, textures, particles, the animator and audio.
// Nothing is drawn or played: renderers hold their values for the host's `show`, audio prints one
// line of what it was asked, Texture2D.EncodeToJPG hands on to StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool useWorldSpace = true;

		public int positionCount
		{
			get { return positions.Count; }
			set
			{
				while (positions.Count < value) positions.Add(Vector3.zero);
				if (positions.Count > value) positions.RemoveRange(value, positions.Count - value);
			}
		}

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = pivot;
			s.name = texture != null ? texture.name : "";
			return s;
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		byte[] pixels;

		/// <summary>
		/// Format and mipChain are ignored: this stub always keeps 3 bytes per pixel and no
		/// mipmaps, whereas Unity sizes the texture by its format, four bytes a pixel for RGBA32.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		// Nothing is rendered: the screen read back is a blank (black) image.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { Array.Clear(pixels, 0, pixels.Length); }

		/// <summary>
		/// Does nothing here; Unity's Apply uploads the pixel changes to the graphics card.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToJPG() { return EncodeToJPG(75); }

		public byte[] EncodeToJPG(int quality)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, ms, quality);
				return ms.ToArray();
			}
		}
	}

	public class ParticleSystem : Component { }

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		string ClipName { get { return clip != null ? clip.name : gameObject.name; } }

		public void Play()
		{
			EngineHost.Print("[audio] play " + ClipName);
		}

		public void Stop()
		{
			EngineHost.Print("[audio] stop " + ClipName);
		}

		public void PlayOneShot(AudioClip clip) { EngineHost.Print("[audio] one shot " + (clip != null ? clip.name : "")); }
	}
}
