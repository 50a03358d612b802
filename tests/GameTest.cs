using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh player with the host's scenes and prefabs and empty PlayerPrefs, then
/// drives frames and input through the engine stand-in, as the host does.
/// </summary>
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		Scenes.Register();
	}

	protected GameTest()
	{
		EngineHost.Echo = false;
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		EventManager.Clear();
		PlayerData.levelsData = null;
		GameController.isTestMode = true;
		GameController.curLevel = 1;
		GameController.curWorld = LevelsWorlds.simple;
		GameController.haveRecordedVideo = false;
	}

	/// <summary>No script failed on the way: the player logs an exception and goes on, a test must not.</summary>
	public virtual void Dispose()
	{
		Assert.Empty(EngineHost.Errors);
	}

	protected static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Frame();
	}

	/// <summary>Loads the level select and starts a level from it, as a player does.</summary>
	protected static void PlayLevel(LevelsWorlds world, int level)
	{
		GameController.curWorld = world;
		Load(world == LevelsWorlds.underwater ? "UnderwaterLevelsScene" : world == LevelsWorlds.space ? "SpaceLevelsScene" : "LevelsScene");
		if (world == LevelsWorlds.sQuest)
		{
			PlayerData.isSQuestLock = false;
			Click("TabPanel.OnTabClick", "1");
		}
		Click("LevelsUIHandle.OnButtonLevel", level.ToString());
	}

	protected static void Click(string target, string arg = null)
	{
		Commands.Click(target, arg);
		Commands.Frame();
	}

	protected static void Down(float x, float y) { Commands.Pointer("down", x, y); }
	protected static void Drag(float x, float y) { Commands.Pointer("drag", x, y); }
	protected static void Up(float x, float y) { Commands.Pointer("up", x, y); }

	/// <summary>Draws a stroke through the points: press, drag, release.</summary>
	protected static void Stroke(params float[] xy)
	{
		Down(xy[0], xy[1]);
		for (int i = 2; i < xy.Length - 2; i += 2) Drag(xy[i], xy[i + 1]);
		Up(xy[xy.Length - 2], xy[xy.Length - 1]);
	}

	protected static void Key()
	{
		EngineHost.PressKey(KeyCode.Escape);
		Commands.Frame();
	}

	protected static void Wait(float seconds) { EngineHost.Frames((int)Math.Ceiling(seconds * 60f)); }

	protected static void Move(string name, float x, float y) { Commands.Move(name, x, y); }

	protected static GameObject Find(string name) { return Commands.Find(name); }

	protected static T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static bool Active(string name) { return EngineHost.SceneObjects().Any(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")); }

	protected static int Count(string name) { return EngineHost.SceneObjects().Count(g => g.activeInHierarchy && g.name == name + "(Clone)"); }

	protected static bool Printed(string text) { return EngineHost.Output.Any(l => l.Contains(text)); }
}
