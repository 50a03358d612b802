// Stand-in for the Unity engine: UnityEngine.UI, .EventSystems, .SceneManagement, .Analytics,
// .Profiling, .Networking-era WWW, and the Android bridge. UI components hold their values (no
// drawing); analytics and Android calls print one line of what they were asked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class ScrollRect : Behaviour
	{
		public float horizontalNormalizedPosition;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class StandaloneInputModule : MonoBehaviour
	{
		public bool forceModuleActive;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }

		public static Scene GetActiveScene()
		{
			Scene s = new Scene();
			s.name = EngineHost.activeScene;
			return s;
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>
		/// Always returns Ok after printing; Unity's analytics can also report failures, such as
		/// analytics being disabled.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			EngineHost.Print("[analytics] " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler { }
}

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>An HTTP request through HttpClient; a coroutine waits on it with `yield return www`.</summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task<string> request;

		public WWW(string url, WWWForm form)
		{
			request = Post(url, form);
		}

		static async Task<string> Post(string url, WWWForm form)
		{
			HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync();
		}

		public override bool keepWaiting { get { return !request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }

		public string error
		{
			get
			{
				if (!request.IsCompleted) return null;
				return request.IsCompletedSuccessfully ? null : request.Exception.GetBaseException().Message;
			}
		}
	}

	public class AndroidJavaObject
	{
		protected string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) EngineHost.Print("[android] new " + className + "(" + Args(args) + ")");
		}

		protected static string Args(object[] args) { return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())); }

		public void Call(string methodName, params object[] args)
		{
			EngineHost.Print("[android] " + className + "." + methodName + "(" + Args(args) + ")");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Result<T>(className + "." + methodName + "()");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Result<T>(className + "." + methodName + "(" + Args(args) + ")");
		}

		public T GetStatic<T>(string fieldName) { return Result<T>(className + "." + fieldName); }

		/// <summary>
		/// No Java runs: a string result is the text naming the call, an AndroidJavaObject result
		/// is a class named by that text, and any other type gives its default, where Unity returns
		/// the Java method's value.
		/// </summary>
		static T Result<T>(string description)
		{
			if (typeof(T) == typeof(string)) return (T)(object)description;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaClass(description);
			return default(T);
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
