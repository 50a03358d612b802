using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, run through the host's scenes as a player would.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartMenuTogglesMusicRatesAndAsksToExit()
	{
		Load("StartScene");
		StartMenuUI menu = One<StartMenuUI>();
		Click("StartMenuUI.OnMusikButton");
		Assert.False(menu.buttonMusik.interactable);
		Assert.True(Printed("[audio] stop"));
		Click("SocialShare.OnRateButton", "true");
		Click("SocialShare.OnRevew");
		Assert.Equal(5, PlayerData.goldStars);
		Assert.False(menu.buttonReview.activeSelf);
		Assert.True(Printed("[url] https://play.google.com/store/apps/details"));
		Assert.False(Active("RateDialog"));
		Key();
		Assert.True(Active("ExitDialog"));
		Click("GameExit.OnYes");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void LockedWorldNamesBothNumbersAndGoldStarsUnlockIt()
	{
		Load("StartScene");
		PlayerData.levelsData[1].stars = 3;
		PlayerData.isUWLock = true;
		PlayerData.goldStars = 200;
		Click("StartMenuUI.OnButtonPlay");
		Assert.Equal("3", Find("GroundStars").GetComponentInChildren<Text>().text);
		Click("WorldsSceneUI.OnUnderwater");
		Assert.Equal("WorldsScene", EngineHost.activeScene);
		string message = One<DialogMessageUI>().dialogText.text;
		Assert.Contains("170", message);
		Assert.Contains("167", message);
		Click("PurchaseUI.OnDialogButtonBlue");
		Assert.False(PlayerData.isUWLock);
		Assert.Equal(33, PlayerData.goldStars);
		Click("WorldsSceneUI.OnUnderwater");
		Assert.Equal("UnderwaterLevelsScene", EngineHost.activeScene);
	}

	[Fact]
	public void ClosedLevelOpensForAGoldStarOrAVideoAndAnOpenOneStarts()
	{
		PlayerData.goldStars = 2;
		Load("LevelsScene");
		Click("LevelsUIHandle.OnButtonLevel", "2");
		Assert.True(Active("OpenLevelDialog"));
		Click("PurchaseUI.OnUseStar");
		Assert.Equal(1, PlayerData.goldStars);
		Assert.Equal("2", Find("Level2").GetComponentInChildren<Text>().text);
		Click("LevelsUIHandle.OnButtonLevel", "3");
		Click("PurchaseUI.OnShowVideo");
		Assert.Equal(LevelAccessType.open, PlayerData.levelsData[3].access);
		Click("LevelsUIHandle.OnButtonLevel", "2");
		Assert.Equal("GameLevelScene", EngineHost.activeScene);
		Assert.Equal(2, GameController.curLevel);
	}

	[Fact]
	public void LevelIsBuiltFromItsFile()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		GameObject[] shapes = GameObject.FindGameObjectsWithTag("LevelShape");
		Assert.Equal(8, shapes.Length);
		GameObject block = shapes.First(g => g.name == "Wall(Clone)" && g.transform.position.y > -3f);
		Assert.Equal(new Vector3(0f, -2.5f, 0f), block.transform.position);
		Assert.Equal(new Vector3(1f, 3f, 1f), block.transform.localScale);
	}

	[Fact]
	public void StrokeAcrossAWallIsRoutedAroundItAndWeighsByItsLength()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		Stroke(-2f, -2f, -1f, -2f, 0f, -2f, 1f, -2f, 2f, -2f, 2f, -2f);
		System.Collections.Generic.List<Vector2> points = One<PathfinderController>().linePoints;
		Assert.DoesNotContain(points, p => Mathf.Abs(p.x) < 0.6f && p.y < -0.9f);
		Assert.Contains(points, p => p.y > -1f);
		Rigidbody2D body = Find("Line").GetComponent<Rigidbody2D>();
		Assert.Equal(0.01f + points.Count * 0.002f, body.mass, 4);
		Assert.False(body.isKinematic);
		Assert.False(Active("DrawHint"));
	}

	[Fact]
	public void HoldingRightTurnsTheWheelsBackwardsAndUpRemovesTheHint()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		Click("GameUIHandle.OnStartMoveButton", "1");
		Assert.All(One<Truck>().wheels, w => Assert.Equal(-200f, w.motor.motorSpeed));
		Assert.True(Printed("[audio] play TruckEngine"));
		Click("GameUIHandle.OnStopMoveButton", "1");
		Assert.All(One<Truck>().wheels, w => Assert.Equal(0f, w.motor.motorSpeed));
		Assert.True(Active("TruckHint"));
		Click("GameUIHandle.OnStartMoveButton", "2");
		Assert.All(One<Truck>().wheels, w => Assert.Equal(200f, w.motor.motorSpeed));
		Assert.False(Active("TruckHint"));
	}

	[Fact]
	public void JoystickPushesTheCraftLocksDrawingAndTheStopEasesItToRest()
	{
		PlayLevel(LevelsWorlds.space, 1);
		Rigidbody2D body = Find("SpaceTruck").GetComponent<Rigidbody2D>();
		SpaceEngine[] engines = body.GetComponentsInChildren<SpaceEngine>();
		Down(7f, -4.5f);
		Drag(7.5f, -4f);
		Drag(8f, -3.5f);
		Assert.True(body.velocity.x > 0f && body.velocity.y > 0f);
		Assert.True(One<DrawLineManager>().lockInput);
		Assert.All(engines, e => Assert.True(e.fire.activeSelf));
		Up(8f, -3.5f);
		Wait(1.2f);
		Assert.Equal(Vector2.zero, body.velocity);
		Assert.False(One<DrawLineManager>().lockInput);
		Assert.All(engines, e => Assert.False(e.fire.activeSelf));
		Assert.NotEqual(0f, Find("Stone").transform.rotation.eulerAngles.z);
		Move("SpaceTruck", -5.5f, -3.5f);
		Wait(2f);
		Assert.True(Camera.main.transform.position.x < -6f);
	}

	[Fact]
	public void TruckTouchingAStarCollectsIt()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		Move("Truck", -3f, 0f);
		Wait(0.6f);
		Assert.Equal(6, GameController.countStars);
		Assert.Equal(2, Count("Star"));
		Assert.Equal("6", Find("StarsCounter").GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void CargoHeldOnTheTargetWinsTheLevelAndProgressSurvivesARestart()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		One<GameUIHandle>().recButtonState.isOn = true;
		Click("GameUIHandle.OnButtonRecord");
		Move("Cargo", 6f, -3.6f);
		Wait(1.5f);
		Move("Cargo", 0f, 0f);
		Wait(4f);
		Assert.False(Active("WinDialog"));
		Move("Cargo", 6f, -3.6f);
		Wait(5.5f);
		Assert.True(Active("WinDialog"));
		Assert.True(Printed("[ads] interstitial"));
		Assert.False(Everyplay.IsRecording());
		Assert.Equal(1f, One<Screenshoot>().img.color.a);
		Application.Quit();
		EngineHost.Restart();
		PlayerData.levelsData = null;
		Load("StartScene");
		Assert.Equal(LevelAccessType.done, PlayerData.levelsData[1].access);
		Assert.Equal(5, PlayerData.levelsData[1].stars);
		Assert.Equal(LevelAccessType.open, PlayerData.levelsData[2].access);
	}

	[Fact]
	public void QuestLevelSavedToDiskRestoresItsLinesShapesAndStars()
	{
		PlayLevel(LevelsWorlds.sQuest, 1);
		Stroke(-4f, 2f, -3f, 2f, -2f, 2.5f, -1f, 2f);
		Assert.Equal(4, GameController.countStars);
		Move("Truck", -3f, 0f);
		Wait(0.6f);
		Click("GameSceneManager.OnDiskButton");
		Assert.False(One<DiskDialog>().load.interactable);
		Click("GameSceneManager.OnSaveGame");
		Stroke(2f, 3f, 3f, 3f, 4f, 3f);
		Move("Truck", -6f, -3.5f);
		Click("GameSceneManager.OnDiskButton");
		Assert.True(One<DiskDialog>().load.interactable);
		Click("GameSceneManager.OnRestoreGame");
		Assert.Equal(1, Count("Line"));
		Assert.Equal(2, Count("Star"));
		Assert.Equal(5, GameController.countStars);
		Assert.Equal(new Vector3(-3f, 0f, 0f), Find("Truck").transform.position);
		Move("Cargo", 6f, -3.6f);
		Wait(3.5f);
		Assert.Equal("3", One<EndGameCounter>().GetComponent<Text>().text);
		Assert.True(One<DrawLineManager>().lockInput);
	}
}
