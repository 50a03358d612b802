/*
 * Checks gameplay rules and their failure paths as xUnit facts on the GameTest base, which loads
 * scenes, clicks named handlers, advances time and records printed output. Each fact first sets
 * static PlayerData or GameController state or places colliders. It then runs the code under test
 * and asserts on the returned values, the saved flags, the UI state or the captured log lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and error paths the gameplay rests on.
/// </summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Places a BoxCollider2D centred at (x, y) and sized w by h, so a fact can put walls in the
	/// way of the path code; the fact never removes it.
	/// </summary>
	static GameObject Box(float x, float y, float w, float h)
	{
		GameObject go = new GameObject("Box", typeof(BoxCollider2D));
		go.transform.position = new Vector3(x, y, 0f);
		go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	[Fact]
	public void PathfinderRoutesAroundAWallFindsNoWayOutOfAClosedRingAndMovesABlockedEnd()
	{
		// Wall spans x -0.5 to 0.5 and y -1 to 1, across the straight line from (-2,0) to (2,0).
		Box(0f, 0f, 1f, 2f);
		List<Vector2> path = Pathfinder2D.FindPath(new Vector3(-2f, 0f, 0f), new Vector3(2f, 0f, 0f), 0.2f);
		Assert.NotNull(path);
		// No path point may fall inside the wall's footprint, and the last point must land within
		// one 0.2 step of the goal.
		Assert.DoesNotContain(path, p => Mathf.Abs(p.x) < 0.5f && Mathf.Abs(p.y) < 1f);
		Assert.True(Vector2.Distance(path.Last(), new Vector2(2f, 0f)) < 0.2f);

		PathMap map = new PathMap();
		// The target (0,0) lies inside the wall, so the end node is expected to move to a walkable
		// node on the start side, between x -0.9 and the wall's left face at -0.5.
		map.Build(new Vector2(-2f, 0f), new Vector2(0f, 0f), 0.2f);
		Assert.True(map.endNode.walkable);
		Assert.InRange(map.endNode.xCoord, -0.9f, -0.5f);

		// Four thin boxes close a square from x -4 to -3 and y -0.5 to 0.5 around the start
		// (-3.5,0), so a null result means no route out.
		Box(-4f, 0f, 0.2f, 1f);
		Box(-3f, 0f, 0.2f, 1f);
		Box(-3.5f, 0.5f, 1f, 0.2f);
		Box(-3.5f, -0.5f, 1f, 0.2f);
		Assert.Null(Pathfinder2D.FindPath(new Vector3(-3.5f, 0f, 0f), new Vector3(-2f, 0f, 0f), 0.2f));
	}

	[Fact]
	public void SmoothingInsertsStepsOnASharpTurnOnly()
	{
		// A right-angle corner at (1,0) grows from three points to six, and the third point lies
		// beyond x 1 and above y 0.
		List<Vector2> turn = SmoothingLine.Smothing(new List<Vector2> { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f) });
		Assert.Equal(6, turn.Count);
		Assert.True(turn[2].y > 0f && turn[2].x > 1f);
		// Here the turn at (1,0) is only about 17 degrees (rise 0.3 over run 1), so the list keeps
		// its three points.
		List<Vector2> gentle = SmoothingLine.Smothing(new List<Vector2> { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(2f, 0.3f) });
		Assert.Equal(3, gentle.Count);
		// The cast picks the Vector3 overload, and a null list gives an empty result instead of an
		// exception.
		Assert.Empty(SmoothingLine.Smothing((List<Vector3>)null));
	}

	[Fact]
	public void FirstPointFromABlockedStartIsPlacedOutsideTheWall()
	{
		// The start is the centre of a 1-by-1 wall, so the first point must fall past its right
		// face at x 0.5 but short of the goal at x 2.
		Box(0f, 0f, 1f, 1f);
		List<Vector2> points = new List<Vector2>();
		Assert.True(SimplePath.GetFirstPoint(points, new Vector2(0f, 0f), new Vector2(2f, 0f), 0.2f));
		Assert.Single(points);
		Assert.True(points[0].x > 0.5f && points[0].x < 2f);
		// The segment from (2,1) to (2,0) crosses no wall, so the call returns false and adds
		// nothing to the list.
		Assert.False(SimplePath.GetFirstPoint(points, new Vector2(2f, 1f), new Vector2(2f, 0f), 0.2f));
		Assert.Single(points);
	}

	[Fact]
	public void EventListenerUnsubscribingInsideItsCallbackIsCalledOnce()
	{
		int a = 0, b = 0;
		// Declared as null first so the lambda can capture and unsubscribe itself during the first
		// SetEvent. Removing it mid-dispatch must not skip the other listener, which gives a = 1
		// and b = 2.
		EventManager.dfnObj first = null;
		first = arg => { a++; EventManager.Unsubscribe("e", first); };
		EventManager.Subscribe("e", first);
		EventManager.Subscribe("e", arg => b++);
		EventManager.SetEvent("e");
		EventManager.SetEvent("e");
		Assert.Equal(1, a);
		Assert.Equal(2, b);
	}

	[Fact]
	public void PlayerDataDefaultsAndStoredLockFlags()
	{
		// Both lock flags are stored as 0 before the scene loads, so the asserts show that loading
		// reads them, while the underwater lock, which is not stored here, reads as locked.
		PlayerPrefs.SetInt(PlayerData.isSpaceLockTag, 0);
		PlayerPrefs.SetInt(PlayerData.isSQuestLockTag, 0);
		Load("StartScene");
		Assert.True(PlayerData.isMusik && PlayerData.isSound && PlayerData.isAds);
		Assert.Equal(0, PlayerData.goldStars);
		Assert.True(PlayerData.isUWLock);
		Assert.False(PlayerData.isSpaceLock);
		Assert.False(PlayerData.isSQuestLock);
		Assert.Equal(LevelAccessType.open, PlayerData.levelsData[1].access);
		Assert.Equal(LevelAccessType.close, PlayerData.underwaterLevelsData[2].access);
		Assert.Equal(0, PlayerData.AllPlayerStarsCount());
	}

	[Fact]
	public void WinPastLevel100OpensEnoughLevelsToKeepFourOpenAndShowsNoAdOnceAdsAreOff()
	{
		Load("StartScene");
		// Ads are turned off after StartScene has loaded, so a win must print no interstitial
		// line.
		PlayerData.isAds = false;
		// After the win, level 101 is done and exactly four levels are open, which here means
		// level 4 opens while level 5 stays closed.
		GameController.curLevel = 101;
		Load("GameLevelScene");
		Move("Cargo", 6f, -3.6f);
		Wait(4f);
		Assert.True(Active("WinDialog"));
		Assert.False(Printed("[ads] interstitial"));
		Assert.Equal(LevelAccessType.done, PlayerData.levelsData[101].access);
		Assert.Equal(4, PlayerData.levelsData.Count(l => l.access == LevelAccessType.open));
		Assert.Equal(LevelAccessType.open, PlayerData.levelsData[4].access);
		Assert.Equal(LevelAccessType.close, PlayerData.levelsData[5].access);
	}

	/// <summary>
	/// A serializable type unrelated to the save data, used to make a well-formed BinaryFormatter
	/// payload of the wrong type.
	/// </summary>
	[Serializable]
	class Foreign { public int x = 1; }

	[Fact]
	public void SavedLevelRoundTripsAndBadDataIsRefused()
	{
		SaveGameManager sgm = new SaveGameManager();
		sgm.NewLineObject(new List<Vector3> { new Vector3(1f, 2f, 0f), new Vector3(3f, 4f, 0f) }, null);
		sgm.savedData.starsCount = 4;
		SaveGameManager back = new SaveGameManager();
		// ToString and FromString round-trip the star count and the line's points, which are
		// compared as flat x, y pairs.
		back.FromString(sgm.ToString());
		Assert.Equal(4, back.savedData.starsCount);
		Assert.Equal(new[] { 1f, 2f, 3f, 4f }, back.savedData.playObjects[0].points.SelectMany(p => new[] { p.x, p.y }));

		MemoryStream ms = new MemoryStream();
		new BinaryFormatter().Serialize(ms, new Foreign());
		// A payload of the wrong type and text that is not base64 both throw, and starsCount still
		// reads 4, so a failed load keeps the earlier data.
		Assert.Throws<SerializationException>(() => back.FromString(Convert.ToBase64String(ms.ToArray())));
		Assert.Throws<FormatException>(() => back.FromString("not base64!"));
		Assert.Equal(4, back.savedData.starsCount);
	}

	[Fact]
	public void InputSystemReportsEachEdgeOnce()
	{
		Load("EditorScene");
		InputSystem input = new GameObject("Input", typeof(InputSystem)).GetComponent<InputSystem>();
		EngineHost.Frame();
		// A frame with the first flag set gives a press edge, and reading isDown consumes it: true
		// once, then false.
		EngineHost.SetMouse(new Vector3(100f, 100f, 0f), true, false);
		EngineHost.Frame();
		Assert.True(input.isDown);
		Assert.False(input.isDown);
		EngineHost.SetMouse(new Vector3(120f, 100f, 0f), false, false);
		EngineHost.Frame();
		// While held, touchPosition follows the mouse, and isUp stays false until the release
		// frame, after which it too reads true only once.
		Assert.Equal(new Vector2(120f, 100f), input.touchPosition);
		Assert.False(input.isUp);
		EngineHost.SetMouse(new Vector3(130f, 100f, 0f), false, true);
		EngineHost.Frame();
		Assert.True(input.isUp);
		Assert.False(input.isUp);
	}

	[Fact]
	public void GoldStarsCoverOnlyTheShortfallOrAskToBuyMore()
	{
		Load("LevelsScene");
		PlayerData.isSQuestLock = true;
		PlayerData.levelsData[1].stars = 42;
		PlayerData.goldStars = 5;
		// With 42 stars and 5 gold, the dialog names 5 and 8. With too few gold stars, the second
		// blue click opens the Shop and the world stays simple.
		Click("TabPanel.OnTabClick", "1");
		Click("PurchaseUI.OnDialogButtonBlue");
		Assert.Contains("5", One<DialogMessageUI>().dialogText.text);
		Assert.Contains("8", One<DialogMessageUI>().dialogText.text);
		Click("PurchaseUI.OnDialogButtonBlue");
		Assert.True(Active("Shop"));
		Assert.Equal(LevelsWorlds.simple, GameController.curWorld);

		PlayerData.goldStars = 10;
		// With 10 gold, spending leaves 2, so exactly 8 are taken; that unlocks sQuest and
		// switches the world.
		Click("TabPanel.OnUseGoldStars");
		Assert.Equal(2, PlayerData.goldStars);
		Assert.False(PlayerData.isSQuestLock);
		Assert.Equal(LevelsWorlds.sQuest, GameController.curWorld);

		// With 170 stars on level 2, loading WorldsScene unlocks underwater without spending any
		// gold.
		PlayerData.levelsData[2].stars = 170;
		PlayerData.isUWLock = true;
		Load("WorldsScene");
		Assert.False(PlayerData.isUWLock);
		Assert.Equal(2, PlayerData.goldStars);
	}

	[Fact]
	public void LevelSelectOpensOnTheLastPlayedPageAndRoundsDragsToTheNearestPage()
	{
		PlayerData.lastOpenedLevel.world = LevelsWorlds.simple;
		PlayerData.lastOpenedLevel.level = 25;
		Load("StartScene");
		// Set again after StartScene loads player data, so LevelsScene sees level 25.
		PlayerData.lastOpenedLevel.level = 25;
		Load("LevelsScene");
		EngineHost.Frame();
		ScrollRect scroll = One<ScrollMenu>().GetComponent<ScrollRect>();
		// Page positions step by 0.25, as the move from 0.5 to 0.75 shows; level 25 opens at 0.5
		// with the third dot lit.
		Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
		Assert.Equal(Color.white, Find("Dot3").GetComponent<Image>().color);
		scroll.horizontalNormalizedPosition = 0.4f;
		// Releasing a drag at 0.4 snaps to the nearest page, 0.5, within about a second. From 0.4
		// the right button goes to 0.75, one page past the nearest.
		Click("ScrollMenu.OnDrag", "false");
		Wait(1.1f);
		Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
		scroll.horizontalNormalizedPosition = 0.4f;
		Click("ScrollMenu.OnButtonRight");
		Wait(1.1f);
		Assert.Equal(0.75f, scroll.horizontalNormalizedPosition);
		Assert.True(One<ScrollMenu>().buttonLeft.interactable && One<ScrollMenu>().buttonRight.interactable);
	}

	[Fact]
	public void LinesBecomeDotsFloatUnderwaterAndCostAStarAfterTheFirst()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		// A stroke that starts and ends at one point becomes a dot with mass 0.01 and its collider
		// off, and this first line costs no star.
		Stroke(-4f, 2f, -4f, 2f);
		Rigidbody2D dot = Find("Line").GetComponent<Rigidbody2D>();
		Assert.Equal(0.01f, dot.mass);
		Assert.False(dot.GetComponent<PolygonCollider2D>().enabled);
		Assert.Equal(5, GameController.countStars);
		Stroke(-4f, 3f, -3f, 3f, -2f, 3.5f);
		Assert.Equal(4, GameController.countStars);

		PlayLevel(LevelsWorlds.underwater, 1);
		// Underwater, the gravity scale is 1 minus 0.001 per line point, so a 40-point line gets
		// 0.96.
		Stroke(-4f, 2f, -3f, 2f, -2f, 2.5f);
		int points = One<PathfinderController>().linePoints.Count;
		Rigidbody2D line = Find("Line").GetComponent<Rigidbody2D>();
		Assert.Equal(1f - points * 0.001f, line.gravityScale, 4);
		Assert.Equal(0.1f, line.mass);
	}

	[Fact]
	public void BestScoreIsKeptFromThePlayersOwnRow()
	{
		Load("StartScene");
		Click("LeaderboardPopup.SetActive", "true");
		LeaderboardController board = One<LeaderboardController>();
		// ReadData parses JSON wrapped in "({...})", and the row marked me sets BEST_SCORE. A
		// later, lower score does not lower it, but it still shows in the list row.
		board.ReadData("({\"data\":[{\"stt\":1,\"name\":\"Guest\",\"score\":250,\"me\":true}]})\n");
		Assert.Equal("250", PlayerPrefsController.GetStringData("BEST_SCORE", ""));
		board.ReadData("({\"data\":[{\"stt\":1,\"name\":\"Guest\",\"score\":1,\"me\":true}]})\n");
		Assert.Equal("250", PlayerPrefsController.GetStringData("BEST_SCORE", ""));
		Assert.Equal("1", Find("Item0").GetComponent<ItemLeaderboard>()._txtScore.text);
	}

	[Fact]
	public void AnotherTrackFollowsWhenTheMusicEnds()
	{
		Load("StartScene");
		// After 121 seconds more "play Music" lines appear; once the music button turns music off,
		// the count stays the same.
		int plays = EngineHost.Output.Count(l => l.StartsWith("[audio] play Music"));
		Wait(121f);
		Assert.True(EngineHost.Output.Count(l => l.StartsWith("[audio] play Music")) > plays);
		Click("StartMenuUI.OnMusikButton");
		int stopped = EngineHost.Output.Count(l => l.StartsWith("[audio] play Music"));
		Wait(121f);
		Assert.Equal(stopped, EngineHost.Output.Count(l => l.StartsWith("[audio] play Music")));
	}
}
