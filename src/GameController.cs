/*
 * Drives one level's win flow and level unlocking. Start subscribes to target, drop,
 * counter-finished and draw events. Reaching the target restarts the EndTheGame coroutine, which
 * polls flags set by the other handlers, then locks drawing input, fires eEndTheGame, records
 * progress and shows the win dialog with countStars. Progress goes through UpdateLavelsData, which
 * marks the level done in the PlayerData array for curWorld, keeps the best star count and calls
 * OpenLevels. Static fields such as curLevel, curWorld, countStars and countRestarts are shared
 * with other scripts and keep their values across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameController : Singleton<GameController> {
	/// <summary>
	/// Set by OnEndShowDigit when EndCounter raises eOnEndShow; EndTheGame clears it before each
	/// digit and polls it every frame.
	/// </summary>
	private bool isEndShowDigit;

	/// <summary>
	/// Set by OnDropTarget; EndTheGame clears it when a count starts and abandons the count once it
	/// becomes true.
	/// </summary>
	private bool isDropTarget;

	public GameObject helpButton;

	public bool isSettingsOpen;

	public static string eEndTheGame = "eEndTheGame";

	public static int countStars;

	public static int countRestartsForAds = 5;

	/// <summary>
	/// Static, so the increment in Restart survives the scene reload; reset to 0 when a count
	/// starts and by the home button.
	/// </summary>
	public static int countRestarts;

	public GameObject cargo;

	public GameObject winDialog;

	public Image helpDialog;

	/// <summary>
	/// Set once the win sequence passes the count, after which ShowHelpDialod no longer opens or
	/// closes help; Start clears it.
	/// </summary>
	private bool lockHelpDialog;

	/// <summary>
	/// Index into the current world's PlayerData level array; OpenLevels handles values above 100
	/// with a different unlock rule.
	/// </summary>
	public static int curLevel = 99;

	public static LevelsWorlds curWorld;

	/// <summary>
	/// When true, Start does not call LevelLoader; OnButtonNext sets it to false before loading the
	/// next level.
	/// </summary>
	public static bool isTestMode = true;

	public static bool haveRecordedVideo;

	public static int lastLevelGroundWorld = 96;

	public static int lastLevelUnderWater = 60;

	public static int lastLevelSpace = 50;

	public static int lastLevelsQuest = 6;

	private string imageName = "Screenshot.png";

	private string path = string.Empty;

	/// <summary>
	/// Target number of open levels used by OpenLevels when curLevel is above 100.
	/// </summary>
	public int countOpenedLevels = 4;

	/// <summary>
	/// Starts true and is cleared by CheckRendererTextureCompatible only when ARGB32 render
	/// textures are supported.
	/// </summary>
	public static bool lockMagnifier = true;

	private bool inDraw;

	/// <summary>
	/// Win sequence: show digits 1..3, each waiting for EndCounter to report it finished; a drop
	/// off the target stops the count, and the level is not won.
	/// </summary>
	private IEnumerator EndTheGame() {
		// Fresh flags for this run, so a drop or finished digit left over from an earlier attempt
		// cannot end or cancel the new count.
		isDropTarget = false;
		countRestarts = 0;
		for (int i = 1; i < 4; i++) {
			isEndShowDigit = false;
			EndCounter.instance.ShowDigit(i);
			while (!isEndShowDigit && !isDropTarget) {
				yield return 0;
			}
			// A drop leaves input and dialogs untouched, so play goes on and a later target event
			// starts a new count from digit 1.
			if (isDropTarget) yield break;
		}
		// Past this point the level counts as won: a screenshot is requested, input is locked, and
		// a frame passes before ads and the win UI.
		Screenshoot.instance.grab = true;
		GameAnalitics.EventEndLevel(curLevel);
		DrawLineManager.instance.lockInput = true;
		yield return 0;
		BaseService._instance.ShowAds(false, true, false);

		lockHelpDialog = true;
		EventManager.SetEvent(eEndTheGame, null);
		Screenshoot.instance.ShowScreenshoot();
		// Progress is stored before the dialog shows countStars, the value GameSceneStars has left
		// after charging for drawn lines.
		UpdateLavelsData();
		winDialog.SetActive(true);
		WinDialog.instance.ShowStars(countStars);
		yield return new WaitForSeconds(1f);
		if (Everyplay.IsRecording())
		{
			yield return new WaitForSeconds(0.5f); //to increse record duration
			Everyplay.StopRecording();
		}
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// countRestarts is static, so the increment survives reloading the active scene.
	/// </summary>
	public void Restart() {
		countRestarts++;
		GameAnalitics.EventRestart(curLevel);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private void OnEndShowDigit(object arg) {
		isEndShowDigit = true;
	}

	/// <summary>
	/// For the current world, loads PlayerData if its array is null, marks curLevel done and raises
	/// its stars only when countStars is higher (stored 2, won with 3 gives 3; won with 1 keeps 2),
	/// then unlocks levels. Worlds other than the three checked here record nothing.
	/// </summary>
	private void UpdateLavelsData() {
		if (curWorld == LevelsWorlds.GroundWorld) {
			
			if (PlayerData.levelsData == null) PlayerData.LoadData();

			PlayerData.levelsData[curLevel].access = LevelAccessType.done;
			if (countStars > PlayerData.levelsData[curLevel].stars) {
				PlayerData.levelsData[curLevel].stars = countStars;
			}
			OpenLevels();
		}
		if (curWorld == LevelsWorlds.underwater) {
			
			if (PlayerData.underwaterLevelsData == null) PlayerData.LoadData();
			
			PlayerData.underwaterLevelsData[curLevel].access = LevelAccessType.done;
			if (countStars > PlayerData.underwaterLevelsData[curLevel].stars) {
				PlayerData.underwaterLevelsData[curLevel].stars = countStars;
			}
			OpenLevels();
		}
		if (curWorld == LevelsWorlds.space) {
			
			if (PlayerData.spaceLevelsData == null) PlayerData.LoadData();
			
			PlayerData.spaceLevelsData[curLevel].access = LevelAccessType.done;
			if (countStars > PlayerData.spaceLevelsData[curLevel].stars) {
				PlayerData.spaceLevelsData[curLevel].stars = countStars;
			}
			OpenLevels();
		}
	}

	/// <summary>
	/// Counts entries whose access is open in the current world's array, from index 1; done and
	/// close entries are not counted.
	/// </summary>
	private int GetCountOpenedLevels() {
		int count = 0;
		if (curWorld == LevelsWorlds.GroundWorld) {
			for (int i = 1; i < PlayerData.levelsData.Length; i++) {
				if (PlayerData.levelsData[i].access == LevelAccessType.open) {
					count++;
				}
			}
		}
		if (curWorld == LevelsWorlds.underwater) {
			for (int i = 1; i < PlayerData.underwaterLevelsData.Length; i++) {
				if (PlayerData.underwaterLevelsData[i].access == LevelAccessType.open) {
					count++;
				}
			}
		}
		if (curWorld == LevelsWorlds.space) {
			for (int i = 1; i < PlayerData.spaceLevelsData.Length; i++) {
				if (PlayerData.spaceLevelsData[i].access == LevelAccessType.open) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the first index from 1 whose access is close, or the array length when none is
	/// closed; any other world returns 1.
	/// </summary>
	private int GetFirstClosedLevel() {
		int i = 1;
		if (curWorld == LevelsWorlds.GroundWorld) {
			while (i < PlayerData.levelsData.Length && (PlayerData.levelsData[i].access != LevelAccessType.close)) {
				i++;
			}
		}
		if (curWorld == LevelsWorlds.underwater) {
			while (i < PlayerData.underwaterLevelsData.Length && (PlayerData.underwaterLevelsData[i].access != LevelAccessType.close)) {
				i++;
			}
		}
		if (curWorld == LevelsWorlds.space) {
			while (i < PlayerData.spaceLevelsData.Length && (PlayerData.spaceLevelsData[i].access != LevelAccessType.close)) {
				i++;
			}
		}
		return i;
	}

	/// <summary>
	/// Up to level 100 only the next level is opened, and only if it is still closed. Above 100,
	/// levels are opened from the first closed index to make up the shortfall against
	/// countOpenedLevels: target 4 with 1 open and index 7 first closed opens 7, 8 and 9, skipping
	/// indexes past the array end. A shortfall of zero or less opens nothing.
	/// </summary>
	private void OpenLevels() {
		if (curWorld == LevelsWorlds.GroundWorld) {
			if (curLevel > 100) {
				int nowOpenedLevels = countOpenedLevels - GetCountOpenedLevels();
				int nextClosedLevel = GetFirstClosedLevel();
				if (nowOpenedLevels > 0) {
					for (int i = nextClosedLevel; i < nextClosedLevel + nowOpenedLevels; i++) {
						if (i < PlayerData.levelsData.Length) {
							PlayerData.levelsData[i].access = LevelAccessType.open;
						}
					}
				}
			} else {
				// curLevel + 1 must lie inside the array; a next level already open or done keeps
				// its state.
				if (PlayerData.levelsData[curLevel + 1].access == LevelAccessType.close) {
					PlayerData.levelsData[curLevel + 1].access = LevelAccessType.open;
				}
			}
		}
		if (curWorld == LevelsWorlds.underwater) {
			if (curLevel > 100) {
				int nowOpenedLevels = countOpenedLevels - GetCountOpenedLevels();
				int nextClosedLevel = GetFirstClosedLevel();
				if (nowOpenedLevels > 0) {
					for (int i = nextClosedLevel; i < nextClosedLevel + nowOpenedLevels; i++) {
						if (i < PlayerData.underwaterLevelsData.Length) {
							PlayerData.underwaterLevelsData[i].access = LevelAccessType.open;
						}
					}
				}
			} else {
				if (PlayerData.underwaterLevelsData[curLevel + 1].access == LevelAccessType.close) {
					PlayerData.underwaterLevelsData[curLevel + 1].access = LevelAccessType.open;
				}
			}
		}
		if (curWorld == LevelsWorlds.space) {
			if (curLevel > 100) {
				int nowOpenedLevels = countOpenedLevels - GetCountOpenedLevels();
				int nextClosedLevel = GetFirstClosedLevel();
				if (nowOpenedLevels > 0) {
					for (int i = nextClosedLevel; i < nextClosedLevel + nowOpenedLevels; i++) {
						if (i < PlayerData.spaceLevelsData.Length) {
							PlayerData.spaceLevelsData[i].access = LevelAccessType.open;
						}
					}
				}
			} else {
				if (PlayerData.spaceLevelsData[curLevel + 1].access == LevelAccessType.close) {
					PlayerData.spaceLevelsData[curLevel + 1].access = LevelAccessType.open;
				}
			}
		}
	}

	private void OnTarget(object arg) {
		// Stops any count already running so repeated target events restart EndTheGame from digit
		// 1 rather than running two counts.
		StopAllCoroutines();
		StartCoroutine(EndTheGame());
	}

	private void OnDropTarget(object arg) {
		isDropTarget = true;
	}

	private void Awake() {
		// Resets EventManager in Awake, ahead of the Start methods where this and other scripts
		// subscribe.
		EventManager.Clear();
	}

	/// <summary>
	/// Ignored after the win sequence sets lockHelpDialog or while DrawLineManager reports a line
	/// in progress; otherwise the input lock follows the dialog, locked while it is shown.
	/// </summary>
	public void ShowHelpDialod(bool show) {

		if (!lockHelpDialog && !DrawLineManager.instance.inDraw) {
			helpDialog.gameObject.SetActive(show);
			DrawLineManager.instance.lockInput = show;
		}
	}

	private void OnStartDraw(object arg) {
		inDraw = true;
	}

	private void OnStopDraw(object arg) {
		inDraw = false;
	}

	private void CheckRendererTextureCompatible() {
		RenderTextureFormat format = RenderTextureFormat.ARGB32;
		lockMagnifier = true;
		if (SystemInfo.SupportsRenderTextureFormat(format)) {
			Debug.Log("SupportsRenderTextureFormat - true");

			if (format == RenderTextureFormat.ARGB32) {
				lockMagnifier = false;
			}
			Debug.Log(format.ToString());
		}
		else {
			Debug.Log("SupportsRenderTextureFormat - false");
		}
	}

	private void Start() {

		CheckRendererTextureCompatible();
		EventManager.Subscribe(TargetPosition.eOnTarget, OnTarget);
		EventManager.Subscribe(TargetPosition.eOnDropTarget, OnDropTarget);
		EventManager.Subscribe(EndCounter.eOnEndShow, OnEndShowDigit);
		EventManager.Subscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnStopDraw);
		lockHelpDialog = false;
		if (!isTestMode) {
			LevelLoader.LoadLevel(curLevel, curWorld);
		}
	}

	private void OnDestroy() {
		EventManager.Unsubscribe(TargetPosition.eOnTarget, OnTarget);
		EventManager.Unsubscribe(TargetPosition.eOnDropTarget, OnDropTarget);
		EventManager.Unsubscribe(EndCounter.eOnEndShow, OnEndShowDigit);
		EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnStopDraw);
	}
}
