// Plain stand-in for the Unity engine (written from the calls in src/, not Unity's code): time,
// input, IMGUI, the application, PlayerPrefs, Resources, JsonUtility, WWW and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance(float seconds)
		{
			frameCount++;
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			// realtimeSinceStartup adds the same step that the host passes in, where Unity reads
			// the wall clock, so only timeScale makes it differ from time.
			realtimeSinceStartup += seconds;
		}
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		internal static readonly List<Touch> pendingTouches = new List<Touch>();
		internal static bool pendingMouseDown;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseDown;

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; private set; } = new Touch[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		internal static void Reset()
		{
			pendingDown.Clear();
			pendingUp.Clear();
			pendingTouches.Clear();
			held.Clear();
			pendingMouseDown = false;
			BeginFrame();
		}

		/// <summary>What the host fed since the last frame becomes this frame's input.</summary>
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			down.UnionWith(pendingDown);
			up.UnionWith(pendingUp);
			held.UnionWith(pendingDown);
			held.ExceptWith(pendingUp);
			pendingDown.Clear();
			pendingUp.Clear();
			mouseDown = pendingMouseDown;
			pendingMouseDown = false;
			touches = pendingTouches.ToArray();
			pendingTouches.Clear();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked in this stub, so any other button gives false, where Unity also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	/// <summary>IMGUI: a control is clicked when the host clicked its caption in this frame.</summary>
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			Host.GuiTexts.Add(text);
			// position is ignored and the click is matched by caption alone; the first button
			// drawn with that text takes the click and clears it, so a later button with the same
			// caption gets false, where Unity hit-tests each control's rectangle.
			if (Host.guiClick == null || Host.guiClick != text) return false;
			Host.guiClick = null;
			return true;
		}

		public static bool RepeatButton(Rect position, string text)
		{
			Host.GuiTexts.Add(text);
			return Host.guiHeld.Contains(text);
		}

		public static void Label(Rect position, string text)
		{
			Host.GuiTexts.Add(text);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>Loads a registered scene at the end of this frame.</summary>
		public static void LoadLevel(string name) { Host.RequestLoad(name, false); }
		public static void LoadLevel(int index) { Host.RequestLoad(index, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLoad(name, true); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}
	}

	/// <summary>Kept in a JSON file whose path is the setting PLAYERPREFS_PATH (or PlayerPrefs.path).</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
							prefs[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>() : p.Value.Type == JTokenType.Float ? (object)p.Value.Value<float>() : p.Value.Value<string>();
				}
				return prefs;
			}
		}

		/// <summary>Forgets what is in memory, so the next read loads the file at path.</summary>
		internal static void Reload() { prefs = null; }

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return key != null && Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			File.WriteAllText(path, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>Text files shipped in the game's Resources folder, and the assets that the host registered.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Host.resources.TryGetValue(path, out Object asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Any file with that name and any extension comes back as a TextAsset of its text, so
			// an image or audio file gives text where Unity would load a texture or clip, and
			// Load<T> asked for such a type gets null.
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	/// <summary>Public and [SerializeField] fields, as Unity's JsonUtility writes and reads them.</summary>
	public static class JsonUtility
	{
		class Fields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				// Only object contracts are built from this list, so dictionaries, which Unity's
				// JsonUtility skips, are still written and read here as JSON objects.
				return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))).Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields(), ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
		public static string ToJson(object obj, bool prettyPrint) { return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings); }
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
	}

	/// <summary>A real download of an http(s) or file URL; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		/// <summary>Host names that this machine resolves to a local stand-in server's address, as a hosts file would.</summary>
		public static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
		static bool hostsRead;
		readonly Task task;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url)
		{
			this.url = url;
			task = Fetch(url);
		}

		async Task Fetch(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					data = await File.ReadAllBytesAsync(new Uri(url).LocalPath);
					return;
				}
				UriBuilder target = new UriBuilder(url);
				// The setting WWW_HOSTS maps names too: "name=127.0.0.1:8000", several separated by commas.
				if (!hostsRead)
				{
					hostsRead = true;
					foreach (string entry in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						hosts[entry.Split('=')[0].Trim()] = entry.Split('=')[1].Trim();
				}
				if (hosts.TryGetValue(target.Host, out string address))
				{
					// The local stand-in server behind a mapped name speaks plain HTTP.
					target.Scheme = "http";
					target.Host = address.Split(':')[0];
					if (address.Contains(":")) target.Port = int.Parse(address.Split(':')[1]);
				}
				using (HttpResponseMessage answer = await client.GetAsync(target.Uri))
				{
					data = await answer.Content.ReadAsByteArrayAsync();
					if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = (e.InnerException ?? e).Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		/// <summary>The downloaded image; data that is no image gives Unity's 8x8 placeholder.</summary>
		public Texture2D texture
		{
			get { return Texture2D.Decode(bytes) ?? new Texture2D(8, 8); }
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
