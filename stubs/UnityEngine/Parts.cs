// Plain stand-in for the Unity engine (written from the calls in src/, not Unity's code): cameras,
// renderers, 2D bodies, animation, audio and textures. Nothing is drawn and nothing is heard: each
// part keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera over a part of the screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Host.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		public float aspect
		{
			get { return Screen.width * rect.width / (Screen.height * rect.height); }
		}

		Rect PixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect px = PixelRect;
			Vector3 c = transform.position;
			return new Vector3(
				c.x + ((p.x - px.x) / px.width * 2f - 1f) * orthographicSize * aspect,
				c.y + ((p.y - px.y) / px.height * 2f - 1f) * orthographicSize,
				c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect px = PixelRect;
			Vector3 c = transform.position;
			return new Vector3(
				px.x + ((p.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * px.width,
				px.y + ((p.y - c.y) / orthographicSize + 1f) / 2f * px.height,
				p.z - c.z);
		}

		internal Bounds ViewBounds()
		{
			Vector3 c = transform.position;
			return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(2f * orthographicSize * aspect, 2f * orthographicSize, float.MaxValue));
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	/// <summary>Its bounds are localBounds (set by the host, as the art would give them) placed and scaled by the transform.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;

		/// <summary>Whether a camera saw it in the last frame.</summary>
		public bool isVisible
		{
			get { return Host.IsVisible(this); }
		}
		public string sortingLayerName = "Default";
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		Material _material;

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(localBounds.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(localBounds.center), size);
			}
		}
	}

	/// <summary>A body that its velocity moves, one fixed step at a time; unless kinematic, gravity and forces change that velocity.</summary>
	public class Rigidbody2D : Component
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		public float mass = 1f;
		public bool isKinematic;
		public Vector2 velocity;
		Vector2 force;

		public void AddForce(Vector2 force)
		{
			this.force += force;
		}

		internal void Simulate(float dt)
		{
			if (!isKinematic) velocity += (gravity + force / mass) * dt;
			transform.position += (Vector3)(velocity * dt);
			force = Vector2.zero;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Plays its clips; each lasts length seconds of game time (the host sets it as the clip would).</summary>
	public class Animation : Behaviour
	{
		public float length = 1f;
		public string clip { get; private set; }
		float left;

		public bool isPlaying
		{
			get { return left > 0f; }
		}

		public bool Play()
		{
			return Play("default");
		}

		public bool Play(string animation)
		{
			clip = animation;
			left = length;
			return true;
		}

		public void Stop()
		{
			left = 0f;
		}

		internal void Advance(float dt)
		{
			if (enabled && left > 0f) left -= dt;
		}
	}

	/// <summary>Keeps the triggers set on it and the state it was told to cross-fade to.</summary>
	public class Animator : Behaviour
	{
		public readonly List<int> triggers = new List<int>();
		public int state { get; private set; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = 23;
				foreach (char c in name) h = h * 31 + c;
				return h;
			}
		}

		public void SetTrigger(int id) { triggers.Add(id); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void CrossFade(int stateHash, float transitionDuration) { state = stateHash; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Plays its clip for the clip's length in game time, or until stopped; a loop never ends.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		bool playing, paused;

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		public void Play()
		{
			time = 0f;
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = paused = false;
			time = 0f;
		}

		public void Pause() { paused = playing; }
		public void UnPause() { paused = false; }

		internal void Advance(float dt)
		{
			if (!isPlaying || clip == null) return;
			time += dt;
			if (time < clip.length) return;
			if (loop) time %= Math.Max(clip.length, 1e-3f);
			else Stop();
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	/// <summary>Real pixels; coordinates outside the texture repeat, as with Unity's default wrap mode.</summary>
	public class Texture2D : Texture
	{
		readonly Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		int Index(int x, int y)
		{
			x %= width;
			y %= height;
			return (y < 0 ? y + height : y) * width + (x < 0 ? x + width : x);
		}

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color32[] GetPixels32() { return pixels.Select(p => (Color32)p).ToArray(); }

		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
		}

		public void Apply()
		{
		}

		/// <summary>An 8-bit RGB or RGBA PNG, or null for other data.</summary>
		internal static Texture2D Decode(byte[] png)
		{
			if (png.Length < 8 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return null;
			int w = 0, h = 0, channels = 0;
			var idat = new MemoryStream();
			for (int at = 8; at + 8 <= png.Length;)
			{
				int length = png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
				string type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
				if (type == "IHDR")
				{
					w = png[at + 8] << 24 | png[at + 9] << 16 | png[at + 10] << 8 | png[at + 11];
					h = png[at + 12] << 24 | png[at + 13] << 16 | png[at + 14] << 8 | png[at + 15];
					channels = png[at + 17] == 2 ? 3 : png[at + 17] == 6 ? 4 : 0;
					if (png[at + 16] != 8 || png[at + 20] != 0) channels = 0;
				}
				if (type == "IDAT") idat.Write(png, at + 8, length);
				at += length + 12;
			}
			if (channels == 0) return null;
			byte[] raw;
			using (var z = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress))
			using (var all = new MemoryStream())
			{
				z.CopyTo(all);
				raw = all.ToArray();
			}
			int stride = w * channels;
			byte[] prev = new byte[stride], line = new byte[stride];
			Texture2D t = new Texture2D(w, h);
			for (int y = 0; y < h; y++)
			{
				int filter = raw[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					int predict = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					line[i] = (byte)(raw[y * (stride + 1) + 1 + i] + predict);
				}
				for (int x = 0; x < w; x++)
					t.SetPixel(x, h - 1 - y, new Color32(line[x * channels], line[x * channels + 1], line[x * channels + 2], channels == 4 ? line[x * channels + 3] : (byte)255));
				(prev, line) = (line, prev);
			}
			return t;
		}
	}

	public class Sprite : Object
	{
	}
}
