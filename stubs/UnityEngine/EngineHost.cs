// Stand-in for the Unity engine: the player loop (scenes, frames, messages, coroutines, Invoke,
// destroy, Instantiate) behind the Unity API. EngineHost itself is not Unity API: it holds the few
// members the host program and the tests need (register a scene builder or a prefab, run frames, set
// the input of the next frame, read what the device stand-ins printed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public int dueFrame;
		}

		static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static List<Component> deferred = new List<Component>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int deferDepth;
		static bool assetMode;
		static string pendingScene;

		public static int frameCount { get; private set; }
		public static string activeScene { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }
		public static bool Echo = true;
		/// <summary>The store stand-in answers unpaid; only a test's own call sets this to make it pay.</summary>
		public static bool StorePays;
		public static readonly List<string> Output = new List<string>();
		public static readonly List<string> Errors = new List<string>();

		internal static Vector3 mousePosition;
		internal static bool mouseDown, mouseHeld, mouseUp;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		// ---- for the host and the tests ----

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		public static GameObject MakePrefab(Func<GameObject> build)
		{
			assetMode = true;
			try { return build(); }
			finally { assetMode = false; }
		}

		public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

		internal static Object FindPrefab(string path)
		{
			Object o;
			return prefabs.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>Loads a scene now, as the player does at start.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			DoLoadScene(name);
		}

		/// <summary>Sets the pointer for the next frame: screen position, pressed this frame, released this frame.</summary>
		public static void SetMouse(Vector3 screenPosition, bool down, bool up)
		{
			mousePosition = screenPosition;
			mouseDown = down;
			mouseUp = up;
			mouseHeld = !up && (down || mouseHeld);
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		public static void Print(string line)
		{
			Output.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		internal static void LogError(string line)
		{
			Errors.Add(line);
			if (Echo) Console.Error.WriteLine(line);
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed) list.Add(go);
			}
			return list;
		}

		/// <summary>Destroys every object, kept ones too, and drops pending work: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parentTransform == null) DestroyNow(go);
			}
			objects.Clear();
			deferred.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			keysDown.Clear();
			pendingScene = null;
			mouseDown = mouseHeld = mouseUp = false;
			QuitRequested = false;
			StorePays = false;
			Output.Clear();
			Errors.Clear();
		}

		/// <summary>A new run of the program: a fresh player that reads PlayerPrefs back from their file.</summary>
		public static void Restart()
		{
			Reset();
			PlayerPrefs.Unload();
		}

		/// <summary>
		/// Each frame sends only Start, Update, LateUpdate, OnPostRender and, on the frame the
		/// pointer is pressed, OnMouseDown. This differs from the Unity player, which also sends
		/// FixedUpdate, OnGUI, OnMouseUp, OnMouseDrag and its other per-frame messages; nothing
		/// here sends those.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			// Objects made by a Start get their own Start before the first Update, as in the player.
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
					{
						any = true;
						mb.started = true;
						object r = Send(mb, "Start");
						if (r is IEnumerator e) mb.StartCoroutine(e);
					}
				}
			}
			if (mouseDown) SendMouseDown();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
			}
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
			}
			foreach (Camera cam in FindAll(typeof(Camera)))
			{
				foreach (Component c in cam.gameObject.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Send(mb, "OnPostRender");
				}
			}
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			objects.RemoveAll(o => o.destroyed);
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				DoLoadScene(name);
			}
			mouseDown = mouseUp = false;
			keysDown.Clear();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++) Frame();
		}

		// ---- engine internals ----

		internal static void Register(GameObject go)
		{
			if (assetMode) go.isAsset = true;
			else objects.Add(go);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		static void DoLoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parentTransform == null && !go.keepOnLoad) DestroyNow(go);
			}
			objects.RemoveAll(o => o.destroyed);
			activeScene = name;
			deferDepth++;
			try { builder(); }
			finally { EndDefer(); }
		}

		static void EndDefer()
		{
			if (--deferDepth > 0) return;
			while (deferred.Count > 0)
			{
				List<Component> list = new List<Component>(deferred);
				deferred.Clear();
				foreach (Component c in list)
				{
					if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (deferDepth > 0) deferred.Add(c);
			else if (c.gameObject.activeInHierarchy) Awaken(c);
		}

		static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour) Send(c, "Awake");
			if (!c.destroyed && c.gameObject.activeInHierarchy) SendEnabled(c, true);
		}

		/// <summary>OnEnable or OnDisable, once for each change of an enabled behaviour in an active object.</summary>
		static void SendEnabled(Component c, bool on)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.enableSent == on || on && !b.enabledValue) return;
			b.enableSent = on;
			if (c is MonoBehaviour) Send(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool now)
		{
			if (go.isAsset || deferDepth > 0 && now) return;
			foreach (Component c in Subtree(go))
			{
				if (c.destroyed) continue;
				if (now)
				{
					if (!c.gameObject.activeInHierarchy) continue;
					if (!c.awoken) Awaken(c);
					else SendEnabled(c, true);
				}
				else
				{
					SendEnabled(c, false);
					if (c is MonoBehaviour mb) StopCoroutines(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			SendEnabled(b, b.enabledValue);
		}

		static List<Component> Subtree(GameObject go)
		{
			List<Component> list = new List<Component>();
			AddSubtree(go.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<Component> list)
		{
			list.AddRange(t.gameObject.components);
			foreach (Transform child in t.children.ToArray()) AddSubtree(child, list);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour mb && !c.destroyed) list.Add(mb);
				}
			}
			return list;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject))
				{
					list.Add(go);
					continue;
				}
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			return list;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) break;
			}
			methods[key] = m;
			return m;
		}

		internal static object Send(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException, c.GetType().Name + "." + message);
				return null;
			}
		}

		internal static void LogException(Exception e, string where)
		{
			LogError("[exception] " + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static void SendMouseDown()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			Vector2 p = cam.ScreenToWorldPoint(mousePosition);
			Collider2D best = null;
			foreach (Collider2D col in Physics2D.OverlapPointAll(p))
			{
				if (best == null || col.transform.position.z < best.transform.position.z) best = col;
			}
			if (best == null) return;
			foreach (Component c in best.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Send(mb, "OnMouseDown");
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				List<Component> all = Subtree(go);
				if (!go.isAsset)
				{
					foreach (Component c in all)
					{
						if (!c.destroyed) SendEnabled(c, false);
					}
					foreach (Component c in all)
					{
						if (!c.destroyed && c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
					}
				}
				foreach (Component c in all)
				{
					c.destroyed = true;
					c.gameObjectRef.destroyed = true;
				}
				Transform t = go.transform;
				if (t.parentTransform != null) t.parentTransform.children.Remove(t);
			}
			else if (o is Component comp)
			{
				// Destroying a Transform is silently ignored here. Unity also keeps the Transform,
				// but it logs an error saying that a Transform cannot be destroyed.
				if (comp is Transform) return;
				SendEnabled(comp, false);
				if (comp.awoken && comp is MonoBehaviour) Send(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObjectRef.components.Remove(comp);
			}
			else
			{
				o.destroyed = true;
			}
		}

		// ---- coroutines and Invoke ----

		static int FramesFor(float seconds)
		{
			// Seconds become whole frames at a fixed 60 frames per second, rounded up and at least
			// one: 0.5 s gives ceil(29.999) = 30 frames, and 0 s gives ceil(-0.001) = 0, raised to
			// 1. Unity instead waits on game time, so WaitForSeconds and Invoke here depend only
			// on how many frames the host runs.
			return Math.Max(1, (int)Math.Ceiling(seconds * 60f - 0.001f));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			co.lastStepFrame = frameCount;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e, co.owner.GetType().Name + " coroutine");
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w)
				{
					co.waitUntilFrame = frameCount + FramesFor(w.seconds);
					return;
				}
				if (y is Coroutine other)
				{
					if (other.done) continue;
					co.waitFor = other;
					return;
				}
				if (y is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitUntilFrame = frameCount + 1;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (co.waitFor != null)
				{
					if (!co.waitFor.done) continue;
					co.waitFor = null;
				}
				else if (frameCount < co.waitUntilFrame || co.lastStepFrame == frameCount)
				{
					continue;
				}
				co.lastStepFrame = frameCount;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)owner) co.done = true;
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.dueFrame = frameCount + FramesFor(time);
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(e => e.owner == (object)owner && e.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.dueFrame > frameCount) continue;
				invokes.Remove(e);
				if (e.owner.destroyed) continue;
				Send(e.owner, e.method);
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Clone(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, new Dictionary<Object, Object>());
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			deferDepth++;
			GameObject root;
			try
			{
				root = CloneTree(source, null, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				{
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				}
			}
			finally
			{
				EndDefer();
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform st = src.transform, dt = go.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null)
			{
				dt.parentTransform = parent;
				parent.children.Add(dt);
			}
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				if (c is Behaviour sb) ((Behaviour)n).enabledValue = sb.enabledValue;
				map[c] = n;
				ComponentAdded(n);
			}
			foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, dt, map);
			return go;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o)
			{
				Object r;
				return map.TryGetValue(o, out r) ? r : o;
			}
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) n.Add(CopyValue(item, map));
				return n;
			}
			// Dictionaries are copied into the clone here. Unity's serializer does not serialize
			// dictionaries, so in Unity a clone's dictionary field holds only what the field's own
			// initializer creates.
			if (v is IDictionary dict)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map);
				return n;
			}
			// Every other value is shared by reference between the original and the clone,
			// including an instance of a plain serializable class. Unity's Instantiate gives the
			// clone its own copy of such serialized class fields.
			return v;
		}

		internal static RectTransform SwapToRectTransform(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform();
			rt.gameObjectRef = go;
			rt.name = go.name;
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			rt.parentTransform = old.parentTransform;
			if (old.parentTransform != null)
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = rt;
			}
			rt.children = old.children;
			foreach (Transform child in rt.children) child.parentTransform = rt;
			go.components[0] = rt;
			old.destroyed = true;
			return rt;
		}
	}
}
