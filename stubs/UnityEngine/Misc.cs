// Stand-in for the rest of the Unity engine the game's scripts touch: PlayerPrefs, Debug, Application,
// Screen, Resources, WWW, the script attributes, textures and PNG encoding, sprites, materials, the
// animator, audio, the camera, sprite renderers and gizmos. A stand-in, not Unity: the prefs live in a
// save file, the rest in memory, and nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace UnityEngine
{
	/// <summary>Kept between launches in one save file: written when a value is set, read at each launch.
	/// Each key holds one type, kept in the file; a getter of another type returns its default.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.xml");

		static PlayerPrefs() { Load(); Engine.Resetting += Load; }

		static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (XElement e in XElement.Load(FilePath).Elements())
			{
				string v = e.Value;
				values[(string)e.Attribute("name")] = e.Name.LocalName == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
					: e.Name.LocalName == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			new XElement("map", values.Select(p => new XElement(p.Value is int ? "int" : p.Value is float ? "float" : "string",
				new XAttribute("name", p.Key), Convert.ToString(p.Value, CultureInfo.InvariantCulture)))).Save(FilePath);
		}

		static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static int GetInt(string key) => Get(key, 0);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key) => Get(key, 0f);
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");

		/// <summary>Empties the prefs and their file, as a fresh install.</summary>
		public static void DeleteAll()
		{
			values.Clear();
			File.Delete(FilePath);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>A writable folder per program, runner-data/&lt;entry assembly&gt; in the temp directory, created on first use.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "runner-data", System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	/// <summary>Reads text assets from the Resources folder beside the program.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir)
				.Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
				.OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name } as T;
		}

		/// <summary>No prefabs ship with the stand-in, so every folder is empty.</summary>
		public static T[] LoadAll<T>(string path) where T : Object => new T[0];
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text ?? ""; }
		public string text { get; }
		public override string ToString() => text;
	}

	/// <summary>file:// reads the file at once; http(s):// fetches on a background task (3 s timeout).</summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
		volatile bool done;
		Task fetch;
		string _error, _text = "";

		public WWW(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) Finish(null, "Invalid URL: " + url);
			else if (uri.IsFile)
			{
				try { Finish(File.ReadAllText(uri.LocalPath), null); }
				catch (Exception e) { Finish(null, e.Message); }
			}
			else if (uri.Scheme == "http" || uri.Scheme == "https") fetch = Task.Run(() => Fetch(uri));
			else Finish(null, "Unsupported protocol: " + uri.Scheme);
		}

		async Task Fetch(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(uri))
				{
					string body = await response.Content.ReadAsStringAsync();
					Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e) { Finish(null, e.Message); }
		}

		void Finish(string text, string error)
		{
			_text = text ?? "";
			_error = error;
			done = true;
		}

		public string error => done ? _error : null;
		public string text => done ? _text : "";
		/// <summary>A coroutine waiting on the request resumes at its first check once the request
		/// ends, so frames stay the same from run to run.</summary>
		public override bool keepWaiting
		{
			get { fetch?.Wait(); return !done; }
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }

	// Textures and sprites

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels kept in memory, row 0 at the bottom as in Unity; a new texture is black.</summary>
	public sealed class Texture2D : Texture
	{
		internal readonly byte[] pixels;
		internal readonly int channels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			channels = textureFormat == TextureFormat.RGB24 ? 3 : 4;
			pixels = new byte[width * height * channels];
		}

		/// <summary>There is no screen: the pixels read are blank (opaque black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
					SetPixel(x, y, Color.black);
		}

		/// <summary>Uploads to the GPU in Unity; nothing to do here.</summary>
		public void Apply() { }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			int i = (y * width + x) * channels;
			pixels[i] = ToByte(color.r);
			pixels[i + 1] = ToByte(color.g);
			pixels[i + 2] = ToByte(color.b);
			if (channels == 4) pixels[i + 3] = ToByte(color.a);
		}

		static byte ToByte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
	}

	public static class ImageConversion
	{
		/// <summary>A real PNG: 8-bit RGB or RGBA, rows top to bottom, zlib-compressed, CRC-checked chunks.</summary>
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			WriteInt(header, 0, tex.width);
			WriteInt(header, 4, tex.height);
			header[8] = 8;
			header[9] = (byte)(tex.channels == 4 ? 6 : 2);
			Chunk(png, "IHDR", header);

			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				int stride = tex.width * tex.channels;
				for (int y = tex.height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(tex.pixels, y * stride, stride);
				}
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			WriteInt(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			WriteInt(b, 8 + data.Length, (int)Crc32(b, 4, 4 + data.Length));
			s.Write(b);
		}

		static uint[] crcTable;

		static uint Crc32(byte[] b, int offset, int count)
		{
			if (crcTable == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }

		/// <summary>Size in world units (stand-in addition, settable by the host).</summary>
		public Vector2 size { get; set; } = Vector2.one;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite
			{
				texture = texture,
				size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit),
			};

		/// <summary>Host use: a named blank placeholder sprite, width × height units (1 × 1 by default).</summary>
		public static Sprite Create(string name, float width = 1f, float height = 1f) =>
			new Sprite
			{
				name = name,
				size = new Vector2(width, height),
			};
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
		public Color color { get; set; } = Color.white;
	}

	public class Animator : Behaviour
	{
		/// <summary>Nothing is animated here.</summary>
		public void Play(string stateName) { }
	}

	// Audio

	public sealed class AudioClip : Object
	{
		/// <summary>Host use: a clip with a name and a length in seconds.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	/// <summary>Play plays the clip for its length (unscaled time); isPlaying until then, or until Pause.</summary>
	public sealed class AudioSource : Behaviour
	{
		AudioClip _clip;
		float endTime;
		bool playing;

		public AudioClip clip
		{
			get => _clip;
			set { if (value != _clip) playing = false; _clip = value; }
		}

		public bool loop { get; set; }

		public bool isPlaying => playing && _clip != null && (loop || Time.unscaledTime < endTime);

		public void Play()
		{
			if (_clip == null || !enabled || !gameObject.activeInHierarchy) return;
			playing = true;
			endTime = Time.unscaledTime + _clip.length;
		}

		public void Pause() => playing = false;

		// Unity stops a source that is disabled or whose object is deactivated.
		void OnDisable() => playing = false;
	}

	// Camera and rendering

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get; set; } = 16f / 9f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }

		/// <summary>The sprite's size in units × |localScale|, centred on the transform position.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(sprite.size.x * Math.Abs(s.x), sprite.size.y * Math.Abs(s.y), 0));
			}
		}
	}

	/// <summary>Nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Only needs to exist: the scripts import the namespace.</summary>
	public static class SceneManager { }
}
