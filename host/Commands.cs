/*
 * Turns text lines into actions on the running game and prints what a player would see. Run splits
 * a line on spaces and dispatches on its first word. The scene, click and pointer commands end
 * with Frame, which advances the host once and again if the active scene changed; move runs
 * exactly one frame, and wait runs many at a steady pace. Click and Convert resolve names by
 * reflection over the game's assembly and over the host's scene objects. Show walks the root
 * objects through the recursive Describe to build an indented listing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The typed commands: scene, click, down/drag/up, key, wait, move, show, quit. Coordinates are world units.
/// </summary>
public class Commands
{
	/// <summary>
	/// The assembly that holds GameController. Click searches its types by simple name, so two game
	/// types that share a name resolve to whichever GetTypes lists first.
	/// </summary>
	static readonly Assembly game = typeof(GameController).Assembly;

	/// <summary>Runs one frame, and one more when it loaded a scene, so the new scene has started.</summary>
	public static void Frame()
	{
		// Only a change of scene name counts, so reloading the scene that is already active does
		// not earn the extra frame.
		string scene = EngineHost.activeScene;
		EngineHost.Frame();
		if (EngineHost.activeScene != scene) EngineHost.Frame();
	}

	public void Run(string line)
	{
		// Splitting drops empty pieces, so runs of spaces and leading or trailing blanks never
		// produce empty arguments. Arguments are read by index, so a command given too few words
		// throws IndexOutOfRangeException.
		string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines are ignored, and so are lines whose first word starts with #, which lets
		// scripts carry comments.
		if (p.Length == 0 || p[0].StartsWith("#")) return;
		switch (p[0])
		{
			case "scene":
				SceneManager.LoadScene(p[1]);
				Frame();
				break;
			case "click":
				// Every word after the target is rejoined with single spaces into one argument, so
				// "click X.Y a  b" passes "a b". With no further word the argument is null, and a
				// parameterless method is sought.
				Click(p[1], p.Length > 2 ? string.Join(" ", p, 2, p.Length - 2) : null);
				Frame();
				break;
			case "down":
			case "drag":
			case "up":
				// down, drag and up share one path; Pointer tells them apart by the command word
				// it is given.
				Pointer(p[0], F(p[1]), F(p[2]));
				break;
			case "key":
				// Whatever word follows, Escape is pressed, matching the usage text's "key
				// escape".
				EngineHost.PressKey(KeyCode.Escape);
				Frame();
				break;
			case "wait":
				// Paced at 60 frames a second, as the player runs, so network answers arrive in time.
				System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
				// The frame count is the seconds times 60, rounded up: wait 0.5 gives 30 frames
				// and wait 0.01 gives 1. A quit request ends the loop early.
				for (int i = 0; i < (int)Math.Ceiling(F(p[1]) * 60f) && !EngineHost.QuitRequested; i++)
				{
					EngineHost.Frame();
					// This is how far the loop is ahead of real time, in ms. Frame i should end at
					// (i+1)*1000/60 with integer division, so the third frame (i=2) targets 50 ms;
					// if it finishes at 40 ms, the loop sleeps 10. When frames run slow, ahead is
					// zero or negative and the loop catches up without sleeping.
					int ahead = (int)((i + 1) * 1000 / 60 - clock.ElapsedMilliseconds);
					if (ahead > 0) System.Threading.Thread.Sleep(ahead);
				}
				break;
			case "move":
				Move(p[1], F(p[2]), F(p[3]));
				break;
			case "show":
				Console.Write(Show());
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				// Any unknown first word prints the command list instead of throwing.
				Console.WriteLine("? commands: scene NAME | click Component.Method [A] | down X Y | drag X Y | up X Y | key escape | wait S | move NAME X Y | show | quit");
				break;
		}
	}

	/// <summary>
	/// Invariant culture keeps '.' as the decimal point whatever the machine's locale, so "1.5"
	/// always reads as 1.5.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Pointer(string kind, float x, float y)
	{
		// The world point is projected to screen pixels through the main camera, and only the
		// screen x and y are passed on.
		Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		// down sets the press flag and up sets the release flag. drag sets neither, so it only
		// moves the position.
		EngineHost.SetMouse(new Vector3(screen.x, screen.y, 0f), kind == "down", kind == "up");
		Frame();
	}

	/// <summary>Puts a body where the physics engine would have carried it, then runs a frame.</summary>
	public static void Move(string name, float x, float y)
	{
		// Find throws when no active object has the name, so nothing moves in that case. Only x
		// and y change; z is kept.
		Transform t = Find(name).transform;
		t.position = new Vector3(x, y, t.position.z);
		// This runs a single EngineHost.Frame rather than Frame, so a scene change caused by the
		// move gets no extra frame.
		EngineHost.Frame();
	}

	/// <summary>An active scene object by name, "(Clone)" optional.</summary>
	public static GameObject Find(string name)
	{
		// The first match in SceneObjects order is returned, so when names repeat, the earliest
		// listed object wins.
		foreach (GameObject go in EngineHost.SceneObjects())
		{
			// The "(Clone)" suffix is what Instantiate adds, so Find("Cargo") also finds an
			// instantiated "Cargo(Clone)".
			if (go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)")) return go;
		}
		throw new ArgumentException("no active object " + name);
	}

	/// <summary>Calls a handler as its button would: Component.Method, or Object:Component.Method, or Object.SetActive.</summary>
	public static void Click(string target, string arg)
	{
		string objectName = null;
		// An optional "Object:" prefix picks which object's component receives an instance call.
		// It has no effect on static methods or on the GameObject fallback.
		int colon = target.IndexOf(':');
		if (colon >= 0)
		{
			objectName = target.Substring(0, colon);
			target = target.Substring(colon + 1);
		}
		// The last dot splits the type from the method, so the part before it may itself contain
		// dots when it names an object. A target with no dot throws here.
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		// The type is looked up by simple name among the game's types. No match means typeName is
		// taken as an object's name instead.
		Type type = game.GetTypes().FirstOrDefault(t => t.Name == typeName);
		object receiver;
		if (type == null)
		{
			// This fallback takes the first object with that name, active or not, and throws
			// InvalidOperationException if none exists. That is how "Dialog.SetActive true" can
			// show an inactive dialog.
			GameObject go = EngineHost.SceneObjects().First(g => g.name == typeName);
			Toggle toggle = go.GetComponent<Toggle>();
			// A toggle is set through its own isOn, because the GameObject reflection path below
			// has no such member; for example, "click RecordToggle.isOn true".
			if (methodName == "isOn" && toggle != null)
			{
				toggle.isOn = bool.Parse(arg);
				return;
			}
			receiver = go;
			type = typeof(GameObject);
		}
		else if (type.GetMethods(BindingFlags.Static | BindingFlags.Public).Any(mi => mi.Name == methodName))
		{
			receiver = null;
		}
		else
		{
			// Otherwise the receiver is the first component of that type on an active object,
			// optionally limited to objects with the name given before the colon.
			receiver = EngineHost.SceneObjects()
				.Where(g => g.activeInHierarchy && (objectName == null || g.name == objectName))
				.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
			if (receiver == null) throw new ArgumentException("no active " + typeName);
		}
		// Overloads are told apart only by parameter count: one parameter when an argument was
		// given, none otherwise. The first match is used, and First throws when there is none.
		MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
			.First(mi => mi.Name == methodName && mi.GetParameters().Length == (arg == null ? 0 : 1));
		object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
		try
		{
			m.Invoke(receiver, args);
		}
		catch (TargetInvocationException e)
		{
			// Rethrowing the inner exception reports the handler's own error instead of the
			// reflection wrapper.
			throw e.InnerException;
		}
	}

	/// <summary>
	/// int and bool are parsed and strings pass through. Any other type is treated as the name of a
	/// scene object: for a Text parameter, "Message" yields the Text on the first object named
	/// Message, or null if that object has none.
	/// </summary>
	static object Convert(string arg, Type type)
	{
		if (type == typeof(int)) return int.Parse(arg);
		if (type == typeof(bool)) return bool.Parse(arg);
		if (type == typeof(string)) return arg;
		// The lookup includes inactive objects, and First throws when no object has the name.
		GameObject go = EngineHost.SceneObjects().First(g => g.name == arg);
		return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
	}

	/// <summary>What a person would see: the active objects with their texts, buttons, toggles, lines and bodies.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("== " + SceneManager.GetActiveScene().name + "  level " + GameController.curLevel + " (" + GameController.curWorld
			+ ")  stars " + GameController.countStars + "  gold stars " + PlayerData.goldStars);
		foreach (GameObject go in EngineHost.SceneObjects())
		{
			// Only root objects are visited here, and Describe reaches their children. Objects
			// carrying any hideFlags are left out.
			if (go.transform.parent == null && go.activeInHierarchy && go.hideFlags == HideFlags.None) sb.Append(Describe(go, 0));
		}
		return sb.ToString();
	}

	/// <summary>An object's line and its children's, leaving out what has nothing to see.</summary>
	static string Describe(GameObject go, int depth)
	{
		List<string> parts = new List<string>();
		// Each component adds at most one part, taken from the first branch it matches. The order
		// matters: Toggle is tested before Selectable, since a toggle is also a selectable, and
		// the alpha test comes before the dim test on Images.
		foreach (Component c in go.GetComponents<Component>())
		{
			// Line breaks become " / " so each object stays on one output line.
			if (c is Text t && t.enabled) parts.Add("\"" + t.text.Replace("\r", "").Replace("\n", " / ") + "\"");
			else if (c is Toggle tg) parts.Add("[toggle " + (tg.isOn ? "on" : "off") + (tg.interactable ? "" : ", off-looking") + "]");
			else if (c is Selectable s) parts.Add(s.interactable ? "[button]" : "[button, disabled]");
			else if (c is LineRenderer lr && lr.enabled) parts.Add("line of " + lr.positionCount + " points");
			else if (c is Rigidbody2D rb) parts.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:F2}, {1:F2}) mass {2:F3}{3}", go.transform.position.x, go.transform.position.y, rb.mass, rb.velocity.magnitude > 0.001f ? " velocity " + rb.velocity : ""));
			else if (c is WheelJoint2D wheel) parts.Add(string.Format(CultureInfo.InvariantCulture, "motor {0:F0}", wheel.motor.motorSpeed));
			else if (c is Animator an) parts.Add("animator " + string.Join(" ", new[] { "open", "isOpen" }.Select(n => n + "=" + an.GetBool(n))));
			else if (c is ScrollRect sr) parts.Add(string.Format(CultureInfo.InvariantCulture, "page position {0:F2}", sr.horizontalNormalizedPosition));
			else if (c is Image img && img.color.a < 0.999f) parts.Add(string.Format(CultureInfo.InvariantCulture, "alpha {0:F2}", img.color.a));
			else if (c is Image dim && dim.color.r + dim.color.g + dim.color.b < 2.99f) parts.Add("dim");
			else if (c is SpriteRenderer spr && go.GetComponent<Rigidbody2D>() == null && go.GetComponent<Collider2D>() != null)
				parts.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:F2}, {1:F2})", go.transform.position.x, go.transform.position.y));
		}
		// Scale and rotation are reported only for non-UI objects that have colliders.
		if (!(go.transform is RectTransform) && go.GetComponent<Collider2D>() != null)
		{
			Vector3 scale = go.transform.localScale;
			// eulerAngles.z lies in the range [0, 360), so a turn of -10 degrees prints as "turned
			// 350.0".
			float turn = go.transform.rotation.eulerAngles.z;
			if (scale != Vector3.one) parts.Add(string.Format(CultureInfo.InvariantCulture, "size ({0:F2}, {1:F2})", scale.x, scale.y));
			if (Mathf.Abs(turn) > 0.01f) parts.Add(string.Format(CultureInfo.InvariantCulture, "turned {0:F1}", turn));
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			// Exact green is the objectSelectColor that the editor scene assigns.
			if (sprite != null && sprite.color == Color.green) parts.Add("(selected)");
		}
		// These panels are built as UI objects, so the cast to RectTransform holds. The x value
		// shows whether a sliding panel sits at its open or its closed point.
		if (go.GetComponent<EditorSystemPanel>() != null || go.GetComponent<ObjectPanel>() != null || go.GetComponent<SettingsPanelType2>() != null)
			parts.Add(string.Format(CultureInfo.InvariantCulture, "panel at x {0:F0}", ((RectTransform)go.transform).anchoredPosition.x));
		StringBuilder children = new StringBuilder();
		foreach (Transform child in go.transform)
		{
			// Only active children are described, so an inactive child hides its whole subtree.
			if (child.gameObject.activeSelf) children.Append(Describe(child.gameObject, depth + 1));
		}
		bool visible = parts.Count > 0 || go.GetComponent<Graphic>() != null || go.GetComponent<Renderer>() != null;
		// An object with nothing of its own to show still prints when a child does, so the path
		// down to that child stays visible.
		if (!visible && children.Length == 0) return "";
		StringBuilder sb = new StringBuilder();
		// Indentation is two spaces per depth: a button under a root menu prints as "  PlayButton
		// [button]".
		sb.Append(new string(' ', depth * 2)).Append(go.name);
		if (parts.Count > 0) sb.Append("  ").Append(string.Join("  ", parts));
		sb.AppendLine();
		return sb.Append(children).ToString();
	}
}
