// Stand-in for the Unity engine: Time, Input, Screen, Camera, Debug, Application, PlayerPrefs,
// Resources, JsonUtility, SystemInfo and LayerMask. The input is what the host set for the frame;
// PlayerPrefs are kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the Unity engine types the game uses, driven by a host: time and input follow the
	/// host's frame count and the state it set for the frame, and Camera.main picks the first
	/// enabled camera tagged MainCamera among the host's objects. Time advances a fixed 1/60 s per
	/// frame rather than by measured time.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return EngineHost.frameCount / 60f; } }
		public static int frameCount { get { return EngineHost.frameCount; } }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineHost.mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
		// The host has no touch screen: the pointer is the mouse.
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size, unlike Unity, which reports the real window's size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Debug
	{
		// Log lines go to the console only when UNITY_LOG is set, so the host's screen stays readable.
		static bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") != null;

		public static void Log(object message)
		{
			if (verbose) Console.Error.WriteLine("[log] " + message);
		}

		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { EngineHost.LogError("[error] " + message); }
		public static void LogException(Exception e) { EngineHost.LogException(e, "LogException"); }
		/// <summary>
		/// Draws nothing here; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application
	{
		static string persistentPath;

		public static string version { get { return "1.0"; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					persistentPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(dataPath, "PersistentData");
					Directory.CreateDirectory(persistentPath);
				}
				return persistentPath;
			}
		}

		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Print("[url] " + url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.Print("[application] quit");
			// Unity ends the player; here the host only sees this flag.
			EngineHost.QuitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						Dictionary<string, object> read = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
						foreach (KeyValuePair<string, object> pair in read)
						{
							values[pair.Key] = pair.Value is long l ? (object)(int)l : pair.Value is double d ? (object)(float)d : pair.Value;
						}
					}
				}
				return values;
			}
		}

		/// <summary>Forgets the values in memory, so the next use reads the file again (a new run of the program).</summary>
		internal static void Unload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}


		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}

	public class TextAsset : Object
	{
		string content;

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object prefab = EngineHost.FindPrefab(path);
			if (prefab != null) return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			// Takes the first file in the Resources folder beside the program whose name matches,
			// with any extension; Unity reads assets built into the player.
			string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			if (files.Length == 0) return null;
			string text = File.ReadAllText(files[0]);
			if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(systemTypeInstance);
				JsonUtility.FromJsonOverwrite(text, so);
				so.name = Path.GetFileName(path);
				return so;
			}
			TextAsset asset = new TextAsset(text);
			asset.name = Path.GetFileName(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public static class JsonUtility
	{
		// Unity's serializer takes public fields and [SerializeField] fields, never properties.
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
					}
				}
				return list;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				return p;
			}
		}

		static JsonSerializerSettings Settings(bool pretty)
		{
			JsonSerializerSettings s = new JsonSerializerSettings();
			s.ContractResolver = new FieldsOnly();
			s.ObjectCreationHandling = ObjectCreationHandling.Replace;
			s.Formatting = pretty ? Formatting.Indented : Formatting.None;
			return s;
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint) { return JsonConvert.SerializeObject(obj, Settings(prettyPrint)); }
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, Settings(false)); }
		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, Settings(false)); }
	}

	public enum RenderTextureFormat { ARGB32 = 0 }

	public static class SystemInfo
	{
		/// <summary>
		/// Always true; Unity asks the graphics device.
		/// </summary>
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayObjects" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}
