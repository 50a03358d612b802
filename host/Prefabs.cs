/*
 * Builds in code the game objects that the scripts instantiate, each from a builder function
 * handed to EngineHost.MakePrefab. Line, PathPoint and LeaderboardItem are kept in static fields
 * because Scenes assigns them straight to components. The level pieces are registered under
 * "Prefabs/" plus their name, the path that Scenes.Level loads through Resources.Load. RegisterAll
 * must run before any scene is built, and Scenes.Register calls it first.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the scripts instantiate or load, built in code with blank art, registered under their
/// Resources paths ("Prefabs/...").
/// </summary>
public static class Prefabs
{
	public static GameObject Line, PathPoint, LeaderboardItem;

	/// <summary>
	/// Components are added as the object is created. The parent is set with worldPositionStays
	/// false, so the new object's identity local transform is kept under the parent.
	/// </summary>
	public static GameObject Go(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Sets the position in the parent's space and returns the same object, so calls can nest as
	/// At(Go(...), x, y).
	/// </summary>
	public static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>Sets a field the way the inspector does, private [SerializeField] ones too.</summary>
	public static void Set(object target, string field, object value)
	{
		// With these flags, GetField finds public and private instance fields declared on the
		// target's type. A misspelled name returns null, and SetValue then throws
		// NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// This is the common start of level pieces: tagged LevelShape, on the given layer, with a
	/// RestorebleObject that carries the piece's kind.
	/// </summary>
	static GameObject Shape(string name, GOType type, int layer)
	{
		GameObject go = Go(name, null, typeof(SpriteRenderer));
		go.tag = "LevelShape";
		go.layer = layer;
		go.AddComponent<RestorebleObject>().type = type;
		return go;
	}

	/// <summary>
	/// Returns the corners of a square centred on the origin, counter-clockwise from bottom-left;
	/// Square(0.3f) is a box 0.6 wide.
	/// </summary>
	static Vector2[] Square(float half)
	{
		return new[] { new Vector2(-half, -half), new Vector2(half, -half), new Vector2(half, half), new Vector2(-half, half) };
	}

	static void Register(string path, Func<GameObject> build)
	{
		// Every registered path gets the "Prefabs/" prefix, so Register("Wall") serves the
		// "Prefabs/Wall" that Scenes.Level asks for.
		EngineHost.RegisterPrefab("Prefabs/" + path, EngineHost.MakePrefab(build));
	}

	public static void RegisterAll()
	{
		// Lines and most moving pieces go on the PlayObjects layer, while static shapes stay on
		// layer 0.
		int play = LayerMask.NameToLayer("PlayObjects");
		Line = EngineHost.MakePrefab(() =>
		{
			GameObject go = Go("Line", null, typeof(LineRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D));
			go.layer = play;
			go.GetComponent<Rigidbody2D>().mass = 0.1f;
			// Each line gets Start and End children whose circle colliders start disabled.
			foreach (string end in new[] { "Start", "End" })
			{
				GameObject point = Go(end, go.transform, typeof(SpriteRenderer), typeof(CircleCollider2D));
				point.GetComponent<CircleCollider2D>().enabled = false;
			}
			return go;
		});
		PathPoint = EngineHost.MakePrefab(() => Go("PathPoint", null, typeof(TestPoint), typeof(SpriteRenderer)));
		LeaderboardItem = EngineHost.MakePrefab(() =>
		{
			GameObject go = Go("Row", null, typeof(RectTransform));
			ItemLeaderboard item = go.AddComponent<ItemLeaderboard>();
			item._txtRank = Go("Rank", go.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			item._txtName = Go("Name", go.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			item._txtScore = Go("Score", go.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
			item._meMark = Go("Me", go.transform, typeof(RectTransform), typeof(Text));
			item._meMark.GetComponent<Text>().text = "<- you";
			return go;
		});
		Register("Wall", () =>
		{
			GameObject go = Shape("Wall", GOType.figure, 0);
			go.AddComponent<BoxCollider2D>();
			return go;
		});
		Register("Truck", () => Truck("Truck", play));
		// SpaceTruck reuses the body built by Truck, switches off gravity and adds two engines.
		Register("SpaceTruck", () =>
		{
			GameObject go = Truck("SpaceTruck", play);
			go.GetComponent<Rigidbody2D>().gravityScale = 0f;
			SpaceTruck st = go.AddComponent<SpaceTruck>();
			st.engines = new SpaceEngine[2];
			for (int i = 0; i < 2; i++)
			{
				// The engines sit 0.8 either side of centre and 0.4 below it, each with a target
				// child and an inactive fire sprite.
				GameObject e = At(Go("Engine" + (i + 1), go.transform), i == 0 ? -0.8f : 0.8f, -0.4f);
				st.engines[i] = e.AddComponent<SpaceEngine>();
				st.engines[i].engineTarget = Go("EngineTarget", e.transform);
				st.engines[i].fire = Go("Fire", e.transform, typeof(SpriteRenderer));
				st.engines[i].fire.SetActive(false);
			}
			return go;
		});
		Register("Cargo", () =>
		{
			GameObject go = Shape("Cargo", GOType.cargo, play);
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<DynamicTag>();
			go.AddComponent<Cargo>();
			return go;
		});
		Register("Target", () =>
		{
			GameObject go = Go("Target", null);
			go.tag = "LevelShape";
			TargetPosition target = go.AddComponent<TargetPosition>();
			target.dotedView = Go("Dots", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			target.colorOnTarget = Color.green;
			return go;
		});
		Register("Star", () =>
		{
			GameObject go = Shape("Star", GOType.star, 0);
			// The trigger polygon is a square 0.6 wide. The kinematic body lets the star report
			// overlaps without being pushed by physics.
			go.AddComponent<Star>().GetComponent<PolygonCollider2D>().SetPath(0, Square(0.3f));
			go.GetComponent<PolygonCollider2D>().isTrigger = true;
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			return go;
		});
		Register("Stone", () =>
		{
			GameObject go = Shape("Stone", GOType.figure, 0);
			go.AddComponent<CircleCollider2D>();
			go.AddComponent<SpaceStone>();
			return go;
		});
		Register("Bomb", () =>
		{
			GameObject go = Shape("Bomb", GOType.figure, 0);
			go.AddComponent<CircleCollider2D>().radius = 0.3f;
			Bomb bomb = go.AddComponent<Bomb>();
			// Six small kinematic pieces and an inactive particle burst are built as children of
			// the bomb.
			for (int i = 0; i < 6; i++)
			{
				GameObject piece = Go("Piece" + i, go.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D));
				piece.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
				piece.GetComponent<Rigidbody2D>().isKinematic = true;
			}
			bomb.ps = Go("Burst", go.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			bomb.ps.gameObject.SetActive(false);
			return go;
		});
		Register("Block", () =>
		{
			GameObject go = Shape("Block", GOType.figure, play);
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<DynamicTag>();
			go.AddComponent<sBlockImpulse>().startVelocity = new Vector3(2f, 0f, 0f);
			return go;
		});
	}

	static GameObject Truck(string name, int layer)
	{
		GameObject go = Shape(name, GOType.truck, layer);
		// The truck body is a 2 by 1 box. Its wheel joints sit 0.7 either side of centre, on the
		// box's bottom edge at y -0.5.
		go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<DynamicTag>();
		go.AddComponent<Truck>();
		At(Go("BackWheel", go.transform, typeof(WheelJoint2D)), -0.7f, -0.5f);
		At(Go("FrontWheel", go.transform, typeof(WheelJoint2D)), 0.7f, -0.5f);
		return go;
	}
}
