/*
 * Plays the game through the host's scenes with xUnit facts: each loads a scene or level, acts
 * through named clicks, touches, strokes, moves and waits of simulated time, then checks
 * PlayerData and GameController statics, scene objects and lines the stubs printed. The helpers
 * come from GameTest. Facts that test saved progress quit, restart the host and clear
 * PlayerData.levelsData before loading StartScene again, then check what was read back. Files
 * written under Application.dataPath are deleted in finally blocks, and the leaderboard fact runs
 * a local server process that it kills before checking the failure path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, run through the host's scenes as a player would.
/// </summary>
public class GameplayTests : GameTest
{
	[Fact]
	public void StartMenuTogglesMusicRatesAndAsksToExit()
	{
		Load("StartScene");
		StartMenuUI menu = One<StartMenuUI>();
		Click("StartMenuUI.OnMusikButton");
		Assert.False(menu.buttonMusik.interactable);
		Assert.True(Printed("[audio] stop"));
		// Rating and then reviewing must credit exactly 5 gold stars, hide the review button,
		// print the store link and close the rate dialog.
		Click("SocialShare.OnRateButton", "true");
		Click("SocialShare.OnRevew");
		Assert.Equal(5, PlayerData.goldStars);
		Assert.False(menu.buttonReview.activeSelf);
		Assert.True(Printed("[url] https://play.google.com/store/apps/details"));
		Assert.False(Active("RateDialog"));
		Click("StartMenuUI.OnCreditsDialog", "true");
		Assert.EndsWith("(v.1.0)", Find("Credits").GetComponent<Text>().text);
		Click("StartMenuUI.OnCreditsDialog", "false");
		Click("StartMenuUI.OnButtonMoreGames");
		Assert.False(Active("NewInfoIcon"));
		// Key() is the back key: the first press only closes More Games, and the second opens the
		// exit dialog.
		Key();
		Assert.False(Active("MoreGamesDialog"));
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
		PlayerData.goldStars = 200;
		Click("StartMenuUI.OnButtonPlay");
		Assert.Equal("3", Find("GroundStars").GetComponentInChildren<Text>().text);
		Click("WorldsSceneUI.OnUnderwater");
		Assert.Equal("WorldsScene", EngineHost.activeScene);
		string message = One<DialogMessageUI>().dialogText.text;
		// The dialog names 170 and 167; paying leaves 33 of 200 gold stars, so 167 is taken, 3
		// fewer than 170, matching the 3 stars set on level 1.
		Assert.Contains("170", message);
		Assert.Contains("167", message);
		Click("PurchaseUI.OnDialogButtonBlue");
		Assert.False(PlayerData.isUWLock);
		Assert.Equal(33, PlayerData.goldStars);
		Click("WorldsSceneUI.OnUnderwater");
		Assert.Equal("UnderwaterLevelsScene", EngineHost.activeScene);
		// After the restart the unlock must come back from saved data, with space still locked.
		Application.Quit();
		EngineHost.Restart();
		PlayerData.levelsData = null;
		Load("StartScene");
		Assert.False(PlayerData.isUWLock);
		Assert.True(PlayerData.isSpaceLock);
	}

	[Fact]
	public void ClosedLevelOpensForAGoldStarOrAVideoAndAnOpenOneStarts()
	{
		// With 2 gold stars, opening closed level 2 costs one and drops its closed mark; level 3
		// opens by video instead.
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
		Click("Dot2:PointMenu.OnClick");
		PlayerData.isSQuestLock = false;
		Click("TabPanel.OnTabClick", "1");
		Assert.Equal("1", Find("Level1").GetComponentInChildren<Text>().text);
		Assert.Equal("2 closed", Find("Level2").GetComponentInChildren<Text>().text);
		Click("Dot3:PointMenu.OnClick");
		// The third dot scrolls the view to the middle, 0.5, within 1.1 s and turns white.
		Wait(1.1f);
		Assert.Equal(0.5f, One<ScrollMenu>().GetComponent<ScrollRect>().horizontalNormalizedPosition);
		Assert.Equal(Color.white, Find("Dot3").GetComponent<Image>().color);
		Click("TabPanel.OnTabClick", "0");
		Click("LevelsUIHandle.OnButtonLevel", "2");
		Assert.Equal("GameLevelScene", EngineHost.activeScene);
		Assert.Equal(2, GameController.curLevel);
	}

	[Fact]
	public void LevelIsBuiltFromItsFile()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		GameObject[] shapes = GameObject.FindGameObjectsWithTag("LevelShape");
		// Ground level 1 gives 8 shapes; the wall above y -3 sits at 0,-2.5 and is 3 units tall.
		Assert.Equal(8, shapes.Length);
		GameObject block = shapes.First(g => g.name == "Wall(Clone)" && g.transform.position.y > -3f);
		Assert.Equal(new Vector3(0f, -2.5f, 0f), block.transform.position);
		Assert.Equal(new Vector3(1f, 3f, 1f), block.transform.localScale);
	}

	[Fact]
	public void StrokeAcrossAWallIsRoutedAroundItAndWeighsByItsLength()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		// The stroke crosses that wall, which covers x -0.5 to 0.5 and y -4 to -1; no routed point
		// may come within 0.1 of that box, and some must pass above -1.
		Stroke(-2f, -2f, -1f, -2f, 0f, -2f, 1f, -2f, 2f, -2f, 2f, -2f);
		System.Collections.Generic.List<Vector2> points = One<PathfinderController>().linePoints;
		Assert.DoesNotContain(points, p => Mathf.Abs(p.x) < 0.6f && p.y < -0.9f);
		Assert.Contains(points, p => p.y > -1f);
		Rigidbody2D body = Find("Line").GetComponent<Rigidbody2D>();
		// Mass is 0.01 plus 0.002 a point, so 20 points weigh 0.05; the line must also be dynamic.
		Assert.Equal(0.01f + points.Count * 0.002f, body.mass, 4);
		Assert.False(body.isKinematic);
		Assert.False(Active("DrawHint"));
	}

	[Fact]
	public void HoldingRightTurnsTheWheelsBackwardsAndUpRemovesTheHint()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		// Right, button 1, drives the wheels at -200 with engine sound; stopping sets 0 and shows
		// the hint, and up, button 2, sets 200 and hides it.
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
		// Dragging the joystick up and right pushes the craft that way, locks drawing and lights
		// every engine.
		Down(7f, -4.5f);
		Drag(7.5f, -4f);
		Drag(8f, -3.5f);
		Assert.True(body.velocity.x > 0f && body.velocity.y > 0f);
		Assert.True(One<DrawLineManager>().lockInput);
		Assert.All(engines, e => Assert.True(e.fire.activeSelf));
		Up(8f, -3.5f);
		// After release the speed holds for 0.5 s and is zero by 2.2 s, when drawing unlocks and
		// the flames go out.
		Vector2 released = body.velocity;
		Wait(0.5f);
		Assert.Equal(released, body.velocity);
		Wait(1.7f);
		Assert.Equal(Vector2.zero, body.velocity);
		Assert.False(One<DrawLineManager>().lockInput);
		Assert.All(engines, e => Assert.False(e.fire.activeSelf));
		Assert.NotEqual(0f, Find("Stone").transform.rotation.eulerAngles.z);
		Click("GameUIHandle.OnSpaceMoveButton", "1");
		Assert.True(body.velocity.x > 0f);
		Move("SpaceTruck", -5.5f, -3.5f);
		Wait(2f);
		Assert.True(Camera.main.transform.position.x < -6f);
	}

	[Fact]
	public void TruckTouchingAStarCollectsIt()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		// The truck on the star at -3,0 raises the count to 6 within 0.6 s and leaves 2 stars.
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
		// Cargo on the target for 1.5 s then moved off must not win after 4 s more; held 5.5 s it
		// wins, with an interstitial ad and recording stopped.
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
		// Saved progress must show level 1 done with 5 stars and level 2 open.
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
		// The stroke's star makes 4 and the truck's star makes 5 before the save.
		Stroke(-4f, 2f, -3f, 2f, -2f, 2.5f, -1f, 2f);
		Assert.Equal(4, GameController.countStars);
		Move("Truck", -3f, 0f);
		Wait(0.6f);
		Click("GameSceneManager.OnDiskButton");
		Assert.False(One<DiskDialog>().load.interactable);
		Click("GameSceneManager.OnSaveGame");
		// A line and truck move after the save are undone by restoring: one line, 2 stars, count
		// 5, truck back at -3,0.
		Stroke(2f, 3f, 3f, 3f, 4f, 3f);
		Move("Truck", -6f, -3.5f);
		Click("GameSceneManager.OnDiskButton");
		Assert.True(One<DiskDialog>().load.interactable);
		Click("GameSceneManager.OnRestoreGame");
		Assert.Equal(1, Count("Line"));
		Assert.Equal(2, Count("Star"));
		Assert.Equal(5, GameController.countStars);
		Assert.Equal(new Vector3(-3f, 0f, 0f), Find("Truck").transform.position);
		SaveGameManager sgm = One<GameSceneManager>().sgm;
		// Restoring again from the saved text must not add a second line.
		sgm.FromString(PlayerData.LoadLongLevel(1));
		sgm.RestoreObjects();
		Wait(0.1f);
		Assert.Equal(1, Count("Line"));
		Move("Cargo", 6f, -3.6f);
		Wait(3.5f);
		Assert.Equal("3", One<EndGameCounter>().GetComponent<Text>().text);
		Assert.True(One<DrawLineManager>().lockInput);
	}

	[Fact]
	public void NextRestartHomeAndTheBackKeyLeaveTheLevel()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		// Next stays in the game scene at level 2, so the restart is reported for level 2.
		Click("GameUIHandle.OnButtonNext");
		Assert.Equal(2, GameController.curLevel);
		Assert.Equal("GameLevelScene", EngineHost.activeScene);
		Click("GameUIHandle.OnButtonRestart");
		Assert.Equal(1, GameController.countRestarts);
		Assert.True(Printed("[analytics] RestartLevel {level=2}"));
		One<GameController>().ShowHelpDialod(true);
		// With help open the back key only closes it; a second press leaves for the levels scene.
		Key();
		Assert.False(Active("HelpDialog"));
		Assert.Equal("GameLevelScene", EngineHost.activeScene);
		Key();
		Assert.Equal("LevelsScene", EngineHost.activeScene);
		Click("LevelsUIHandle.OnButtonLevel", "1");
		Click("GameUIHandle.OnButtonHome");
		Assert.Equal("LevelsScene", EngineHost.activeScene);
	}

	[Fact]
	public void HelpAfterTheVideoDrawsTheHintLinesAndEditedHintsAreSavedPerLevel()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		// Lines drawn in help edit mode become the hint for level 77, whose file in the game's
		// resources is deleted however the fact ends.
		string file = Path.Combine(Application.dataPath, "Resources", "HelpLines", "77.json");
		try
		{
			One<DrawLineManager>().editHelpMode = true;
			Stroke(-4f, 3f, -3f, 3f, -2f, 3.5f);
			One<RecorderDrawLines>().SaveLines(77);
			One<DrawLineManager>().editHelpMode = false;

			Click("GameUIHandle.OnButtonHelp");
			Assert.True(Active("AskVideoDialog"));
			// The video opens help after 0.3 s with the hint lines, which closing help removes.
			Click("GameUIHandle.ShowVideoAds");
			Wait(0.3f);
			Assert.True(Active("HelpDialog"));
			Assert.False(Active("AskVideoDialog"));
			Assert.NotEmpty(GameObject.FindGameObjectsWithTag("HelpLines"));
			Assert.True(Active("YoutubeLogo"));
			Click("GameUIHandle.OnCloseHelp");
			Assert.Empty(GameObject.FindGameObjectsWithTag("HelpLines"));
			Click("GameUIHandle.OnAskDlg", "true");
			Wait(0.3f);
			Assert.True(Active("HelpDialog"));
			Click("GameUIHandle.OnCloseHelp");

			One<DrawHelpLines>().Draw(77);
			Assert.Single(GameObject.FindGameObjectsWithTag("HelpLines"));
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void SettingsPanelOpensTogglesSoundAndHidesHelpOnEarlyGroundLevels()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		SettingsPanel panel = One<SettingsPanel>();
		// On ground level 1 help is hidden; opening sets the animator's isOpen, and while open the
		// panel's buttons stay disabled until Close.
		Assert.False(panel.help.activeSelf);
		Click("SettingsPanel.OnSettings");
		Assert.True(panel.GetComponent<Animator>().GetBool("isOpen"));
		Assert.True(One<GameController>().isSettingsOpen);
		Click("SettingsPanel.OnSound");
		Assert.False(PlayerData.isSound);
		Assert.False(panel.sound.interactable);
		Click("SettingsPanel.OnSettings");
		Assert.False(panel.GetComponent<Animator>().GetBool("isOpen"));
		Click("SettingsPanel.OnSettings");
		Assert.All(panel.panelButtons, b => Assert.False(b.interactable));
		Click("SettingsPanel.Close");
		Assert.All(panel.panelButtons, b => Assert.True(b.interactable));
		Click("SettingsPanel.Open");
		Assert.True(panel.isOpen());
		Click("SettingsPanel.OnSettings");
		Assert.False(panel.isOpen());

		// The underwater panel slides: its button is turned part way at 0.5 s and the panel
		// reaches x 0 by 1.1 s.
		PlayLevel(LevelsWorlds.underwater, 1);
		SettingsPanelType2 slide = One<SettingsPanelType2>();
		Click("SettingsPanelType2.SwitchState");
		Wait(0.5f);
		Assert.NotEqual(0f, slide.buttonSettings.rotation.eulerAngles.z);
		Wait(0.6f);
		Assert.Equal(0f, slide.GetComponent<RectTransform>().anchoredPosition.x);
	}

	[Fact]
	public void RecordToggleStartsAndStopsTheRecorderAndThePlayButtonsFollow()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		GameUIHandle ui = One<GameUIHandle>();
		// The same click starts or stops recording by the toggle's isOn, so it is set first.
		ui.recButtonState.isOn = true;
		Click("GameUIHandle.OnButtonRecord");
		Assert.True(Everyplay.IsRecording());
		ui.recButtonState.isOn = false;
		Click("GameUIHandle.OnButtonRecord");
		Assert.False(Everyplay.IsRecording());
		Assert.True(One<SettingsPanel>().playButton.interactable);
		Click("GameUIHandle.OnButtonPlay");
		Assert.True(Printed("[everyplay] play last recording"));
		Click("GameUIHandle.OnButtonShow");
		Assert.True(Printed("[everyplay] show"));
		One<GameController>().winDialog.SetActive(true);
		Assert.True(One<WinDialog>().playButton.interactable);
	}

	[Fact]
	public void ShareSavesTheScreenshotAndSendsItWithAnIntent()
	{
		PlayLevel(LevelsWorlds.simple, 1);
		Assert.False(Active("ShareButton"));
		Move("Cargo", 6f, -3.6f);
		Wait(4f);
		Assert.True(Active("ShareButton"));
		Click("GameUIHandle.OnButtonShare");
		// The file must begin with the JPEG marker FF D8, and the intent must carry its file URI
		// and image/jpeg.
		byte[] jpg = File.ReadAllBytes(ShareImage.imagePath);
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2).ToArray());
		Assert.True(Printed("Uri.parse(file://" + ShareImage.imagePath + ")"));
		Assert.True(Printed("image/jpeg"));
		Assert.True(Printed(".startActivity("));
	}

	/// <summary>
	/// Returns base64 of a random 16-byte salt, a random 16-byte IV and the AES-CBC ciphertext of
	/// the UTF-8 text, keyed by 32 bytes of PBKDF2-SHA256 from StringCipher's pass phrase and
	/// iteration count.
	/// </summary>
	static string Encipher(string text)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(16), iv = RandomNumberGenerator.GetBytes(16);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Rfc2898DeriveBytes.Pbkdf2(StringCipher.PassPhrase, salt, StringCipher.Iterations, HashAlgorithmName.SHA256, 32);
			return Convert.ToBase64String(salt.Concat(iv).Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv)).ToArray());
		}
	}

	/// <summary>
	/// Runs a frame every 10 ms while the label reads Loading data..., for at most 10 s, and
	/// returns the label: empty after a load, Data error! after a failure.
	/// </summary>
	static string WaitForBoard()
	{
		Text loading = Find("Loading").GetComponent<Text>();
		Stopwatch clock = Stopwatch.StartNew();
		while (loading.text == "Loading data..." && clock.ElapsedMilliseconds < 10000)
		{
			EngineHost.Frame();
			System.Threading.Thread.Sleep(10);
		}
		return loading.text;
	}

	[Fact]
	public void LeaderboardListsThePostedRowsWithThePlayersMarkedAndFailsPlainlyWhenTheServerIsDown()
	{
		// The configuration is the output folder's parent: /repo/tests/bin/Debug/net10.0/ gives
		// Debug, so the server is taken from the same build.
		string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
		string server = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/LeaderboardServer/bin", config, "net10.0/LeaderboardServer.dll"));
		string url = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Settings", "leaderboard.txt")).Trim();
		using (Process process = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" " + new Uri(url).Port) { RedirectStandardOutput = true }))
		using (HttpClient http = new HttpClient())
		{
			try
			{
				foreach (string post in new[] { "name=Ann&score=120&mode=14", "name=Bob&score=80&mode=14" })
				{
					// Each row is retried every 200 ms while the server starts; after 15 s the
					// filter stops matching and the AggregateException fails the fact.
					Stopwatch clock = Stopwatch.StartNew();
					while (true)
					{
						try
						{
							http.PostAsync(url, new StringContent(post, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
							break;
						}
						catch (AggregateException) when (clock.ElapsedMilliseconds < 15000)
						{
							System.Threading.Thread.Sleep(200);
						}
					}
				}
				// The enciphered name 1234567Zoe must read back as Zoe, listed third with score 1
				// and the me mark under the two posted rows.
				PlayerPrefsController.SetStringData("USER_NAME", Encipher("1234567Zoe"));
				Load("StartScene");
				Click("LeaderboardPopup.SetActive", "true");
				Assert.Equal("", WaitForBoard());
				Assert.Equal("Zoe", PlayerPrefsController.GetStringData("USER_NAME", ""));
				string[] rows = Enumerable.Range(0, 3).Select(i => Find("Item" + i).GetComponent<ItemLeaderboard>())
					.Select(r => r._txtRank.text + " " + r._txtName.text + " " + r._txtScore.text + (r._meMark.activeSelf ? " me" : "")).ToArray();
				Assert.Equal(new[] { "1 Ann 120", "2 Bob 80", "3 Zoe 1 me" }, rows);
			}
			finally
			{
				process.Kill();
				process.WaitForExit();
			}
		}
		// With the server stopped, reopening the board must end in Data error!.
		Click("LeaderboardController.BtnClick", "0");
		Assert.True(Active("ChangeNamePopup"));
		Click("LeaderboardPopup.SetActive", "true");
		Assert.Equal("Data error!", WaitForBoard());
	}

	[Fact]
	public void UnpaidPurchaseFailsRestoreFindsNothingAndPaidPacksArrive()
	{
		Load("StartScene");
		Click("StartMenuUI.OnButtonPlay");
		Click("WorldsSceneUI.OnShopButton");
		Assert.Equal("$0.99", Find("Pack1").GetComponentInChildren<ShowPrice>().GetComponent<Text>().text);
		Assert.True(Find("Pack1").GetComponentInChildren<Button>().interactable);
		// Unpaid, pack 1 shows the error dialog and grants nothing; restore finds 0 purchases.
		Click("ShopDialog.OnShopButton", "1");
		Assert.True(Active("ErrorDialog"));
		Assert.True(Printed("[analytics] OnBillingError"));
		Assert.Equal(0, PlayerData.goldStars);
		Click("ShopDialog.OnRestorePurchases");
		Assert.True(Printed("[store] restore: 0 purchases restored"));
		Assert.True(Printed("[analytics] OnRestore"));

		// Once the store pays, pack 1 grants 10 gold stars and pack 0 removes ads, which hides its
		// shop button on reopening.
		EngineHost.StorePays = true;
		Click("ShopDialog.OnShopButton", "1");
		Assert.Equal(10, PlayerData.goldStars);
		Click("ShopDialog.OnShopButton", "0");
		Assert.False(PlayerData.isAds);
		Assert.True(PlayerData.isHaveBilling);
		Assert.True(One<WorldsSceneUI>().noAdsIco.activeSelf);
		Click("PurchaseUI.OnShopExit");
		Click("WorldsSceneUI.OnShopButton");
		Assert.False(One<ShopDialog>().shopButtons[0].gameObject.activeSelf);
	}

	[Fact]
	public void ShapesEditedAndSavedComeBackAfterResetLoadAndInTheGame()
	{
		// Level 90 of the simple world is saved into the game's resources and deleted afterwards.
		string file = Path.Combine(Application.dataPath, "Resources", "Levels", "simple", "90.json");
		try
		{
			Load("EditorScene");
			Camera.main.transform.position += new Vector3(2f, 1f, 0f);
			Click("EditorSystemPanel.OnButtonLoad");
			// The wall at 0,-2.5 is dragged to 1,-2; one press each of edit buttons 0 and 2 should
			// leave it 1.1 by 3.1 and turned 1 degree.
			Down(0f, -2.5f);
			Drag(0.5f, -2.5f);
			Up(1f, -2f);
			Click("EditorController.OnEditButtonDown", "0");
			Click("EditorController.OnEditButtonUp");
			Click("EditorController.OnEditButtonDown", "2");
			Click("EditorController.OnEditButtonUp");
			// A tap at 3,0 picks another shape, which is deleted.
			Down(3f, 0f);
			Up(3f, 0f);
			Click("EditorController.OnDeleteObject");
			GameController.curLevel = 90;
			Click("EditorSystemPanel.OnButtonSave");
			Click("EditorSystemPanel.OnButtonReset");
			Assert.Empty(GameObject.FindGameObjectsWithTag("LevelShape"));
			Click("EditorSystemPanel.OnButtonLoad");
			AssertEdited();
			GameController.isTestMode = false;
			Load("GameLevelScene");
			AssertEdited();
		}
		finally
		{
			File.Delete(file);
		}
	}

	/// <summary>
	/// Exactly 7 shapes, and one at 1,-2,0 carrying the edits.
	/// </summary>
	static void AssertEdited()
	{
		GameObject[] shapes = GameObject.FindGameObjectsWithTag("LevelShape");
		Assert.Equal(7, shapes.Length);
		Transform block = shapes.Single(g => g.transform.position == new Vector3(1f, -2f, 0f)).transform;
		Assert.Equal(new Vector3(1.1f, 3.1f, 1f), block.localScale);
		Assert.Equal(1f, block.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void ScenePiecesBurstMoveFollowFadeAndLabel()
	{
		Load("GameLevelScene");
		// The block starts at speed 2,0; cargo at 3,-3.6 sets off the bomb, disabling its collider
		// and showing the burst.
		Assert.Equal(new Vector2(2f, 0f), Find("Block").GetComponent<Rigidbody2D>().velocity);
		Move("Cargo", 3f, -3.6f);
		Assert.False(Find("Bomb").GetComponent<CircleCollider2D>().enabled);
		Assert.True(Active("Burst"));
		Move("Truck", 16f, -3.5f);
		Wait(3f);
		Assert.True(Camera.main.transform.position.x > 15f);
		Rigidbody2D piece = Find("Piece1").GetComponent<Rigidbody2D>();
		Assert.Equal(new Vector2(0f, 10f), piece.velocity);
		Assert.True(piece.isKinematic);

		Load("QuestOnTheGround");
		// The flash message is over 0.4 opaque at 0.5 s and hidden by 1.1 s.
		One<GameSceneManager>().flashMessage.gameObject.SetActive(true);
		Wait(0.5f);
		Assert.True(One<FlashMessage>().text.color.a > 0.4f);
		Wait(0.6f);
		Assert.False(Active("FlashMessage"));

		Load("StartScene");
		// The start scene shows the 1280 by 720 screen size, and tConsole ends each line with CR
		// LF.
		Assert.Equal("Play", Find("PlayButton").GetComponentInChildren<Text>().text);
		Assert.Equal("W: 1280 H: 720", Find("ScreenSize").GetComponent<Text>().text);
		tConsole.Log("hello");
		Assert.Equal("hello\r\n", Find("Console").GetComponent<Text>().text);
		Assert.NotNull(One<EventSystem>());
	}
}
