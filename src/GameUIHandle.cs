/*
 * Handles the level screen's buttons: truck movement, restart, home, next level, share, recording
 * and help. Movement buttons do nothing while DrawLineManager has input locked. Help opens
 * straight away if a rewarded video was completed on this level; otherwise an ad prompt or a
 * no-ads notice appears, and finishing the video shows help and remembers the level. Scene names
 * are chosen from GameController.curWorld.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameUIHandle : Singleton<GameUIHandle> {
	public GameObject askDialog;
	public GameObject errorDialog;
	public Toggle recButtonState;
	/// <summary>
	/// Level whose help was earned by a rewarded video; -1 means none, so the first help request
	/// always goes through the ad prompt.
	/// </summary>
	private int lastHelpLevel = -1;

	public static string eOnStartMoveButton = "OnStartMoveButton";
	public Transform askAdsDialog;
	public Transform noAdsAvailableDialog;

	private void Start() {
	}

	private void OnDestroy() {
		// Drops the static reward subscription so this handler is not called after it is
		// destroyed.
		AdsController.OnRewardedVideoComplete -= OnCompleteReward;
	}

	private void PlaySoundButtonClick() {
		if (SoundManager.instance != null) {
			SoundManager.PlaySound(SoundManager.buttonClick);
		}
	}

	private void PlayTruckMove(bool isMove) {
		if (SoundManager.instance != null) {
			SoundManager.instance.PlayTruckMove(isMove);
		}
	}

	public void OnSpaceMoveButton(int dir) {
		if (!DrawLineManager.instance.lockInput) {
			SpaceTruck.instance.TruckMove((DurectionTruck)dir);
		}
	}

	public void OnStartMoveButton(int dir) {
		if (!DrawLineManager.instance.lockInput) {
			Truck.instance.TruckMove(true, (DurectionTruck)dir);
			PlayTruckMove(true);
			EventManager.SetEvent(eOnStartMoveButton, dir);
		}
	}

	public void OnStopMoveButton(int dir) {
		if (!DrawLineManager.instance.lockInput) {
			Truck.instance.TruckMove(false, (DurectionTruck)dir);
			PlayTruckMove(false);
		}
	}

	public void OnButtonRestart() {
		PlaySoundButtonClick();
		EveryPlayController.instance.StopRecord();
		GameController.instance.Restart();
	}

	public void OnButtonHome() {
		PlaySoundButtonClick();
		GameController.countRestarts = 0;
		EveryPlayController.instance.StopRecord();
		// The sQuest world returns to the same level list as the ground world.
		if (GameController.curWorld == LevelsWorlds.GroundWorld) {
			SceneManager.LoadScene("LevelsScene");
		}
		if (GameController.curWorld == LevelsWorlds.sQuest) {
			SceneManager.LoadScene("LevelsScene");
		}
		if (GameController.curWorld == LevelsWorlds.underwater) {
			SceneManager.LoadScene("UnderwaterLevelsScene");
		}
		if (GameController.curWorld == LevelsWorlds.space) {
			SceneManager.LoadScene("SpaceLevelsScene");
		}
	}

	/// <summary>
	/// curLevel is capped at the current world's last level, so next on the last level reloads it;
	/// test mode is turned off so the scene's Start loads curLevel.
	/// </summary>
	public void OnButtonNext() {
		int lastLevel = GameController.lastLevelGroundWorld;
		if (GameController.curWorld == LevelsWorlds.underwater) {
			lastLevel = GameController.lastLevelUnderWater;
		}
		if (GameController.curWorld == LevelsWorlds.space) {
			lastLevel = GameController.lastLevelSpace;
		}
		if (GameController.curWorld == LevelsWorlds.sQuest) {
			lastLevel = GameController.lastLevelsQuest;
		}

		if (GameController.curLevel < lastLevel) {
			GameController.curLevel++;
		}
		GameController.isTestMode = false;
		PlaySoundButtonClick();

		if (GameController.curWorld == LevelsWorlds.GroundWorld) {
			SceneManager.LoadScene("GameLevelScene");
		}

		if (GameController.curWorld == LevelsWorlds.underwater) {
			SceneManager.LoadScene("UnderwaterScene");
		}

		if (GameController.curWorld == LevelsWorlds.space) {
			SceneManager.LoadScene("SpaceScene");
		}

		if (GameController.curWorld == LevelsWorlds.sQuest) {
			SceneManager.LoadScene("QuestOnTheGround");
		}
	}

	/// <summary>
	/// Input stays locked until a dialog closes through OnCloseDialog or the help dialog is closed.
	/// </summary>
	public void OnButtonHelp() {
		PlaySoundButtonClick();
		DrawLineManager.instance.lockInput = true;
		if (lastHelpLevel == GameController.curLevel) {
			ShowHelp(true);
		} else {
			if (AdsController.instance.IsHaveAds()) {
				askAdsDialog.gameObject.SetActive(true);
				askAdsDialog.DOScale(Vector3.one, 0.2f);
			} else {
				noAdsAvailableDialog.gameObject.SetActive(true);
				noAdsAvailableDialog.DOScale(Vector3.one, 0.2f);
			}
		}
    }

	/// <summary>
	/// Deactivation and the input unlock wait for the 0.2 s shrink to finish.
	/// </summary>
	public void OnCloseDialog(Transform transform) {
		transform.DOScale(Vector3.zero, 0.2f)
			.OnComplete(() => OnDoCloseComplete(transform));
	}

	private void OnDoCloseComplete(Transform transform) {
		transform.gameObject.SetActive(false);
		DrawLineManager.instance.lockInput = false;
	}

	public void OnButtonShare() {
		Screenshoot.instance.SaveScreenhot();
		ShareImage.Share();
	}

	private bool IsVideoAdsReady() {
		return AdsController.instance.IsHaveAds();
	}

	public void ShowVideoAds() {
		AdsController.instance.ShowRewardVideo();
		// Removing before adding keeps a single subscription however many times a video is
		// requested.
		AdsController.OnRewardedVideoComplete -= OnCompleteReward;
		AdsController.OnRewardedVideoComplete += OnCompleteReward;
	}

	/// <summary>
	/// Records the level so later help requests on it skip the ad, then closes the prompt and
	/// unsubscribes until the next video request.
	/// </summary>
	private void OnCompleteReward() {
		ShowHelp(true);
        lastHelpLevel = GameController.curLevel;
        OnCloseDialog(askAdsDialog);
		AdsController.OnRewardedVideoComplete -= OnCompleteReward;
	}

	/// <summary>
	/// The argument is unused; help opens through GameController, which can refuse it while locked
	/// or while a line is drawn.
	/// </summary>
	private void ShowHelp(object arg) {
		GameController.instance.ShowHelpDialod(true);
	}

	/// <summary>
	/// Declining unlocks input; accepting with no video ready keeps input locked behind the error
	/// dialog until OnErrorDlgClose.
	/// </summary>
	public void OnAskDlg(bool isok) {
		PlaySoundButtonClick();
		askDialog.SetActive(false);

		if (isok) {
			if (IsVideoAdsReady()) {
				GameAnalitics.EventTouchHelp(GameController.curLevel, true);
				ShowVideoAds();
			}
			else {
				GameAnalitics.EventTouchHelp(GameController.curLevel, false);
				DrawLineManager.instance.lockInput = true;
				errorDialog.SetActive(true);
			}
		}
		else {
			DrawLineManager.instance.lockInput = false;
			GameAnalitics.EventDiscardHelp(GameController.curLevel);
		}
	}

	public void OnErrorDlgClose() {
		errorDialog.SetActive(false);
		DrawLineManager.instance.lockInput = false;
	}

	public void OnCloseHelp() {
		PlaySoundButtonClick();
		GameController.instance.ShowHelpDialod(false);
	}

	private void OnDisable() {
		PlayTruckMove(false);
	}
	/// <summary>
	/// Stopping a recording enables playback on whichever settings panel exists and marks that a
	/// video is available.
	/// </summary>
	public void OnButtonRecord() {
		if (recButtonState.isOn) {
			EveryPlayController.instance.StartRecord();
		} else {
			EveryPlayController.instance.StopRecord();
			if (SettingsPanel.instance != null) {
				SettingsPanel.instance.EnablePlayButton();
				SettingsPanel.instance.Open();
			} else if (SettingsPanelType2.instance != null) {
				SettingsPanelType2.instance.EnablePlayButton();
			}
			GameController.haveRecordedVideo = true;
		}
	}

	public void OnButtonPlay() {
		EveryPlayController.instance.PlayLastRecording();
	}

	public void OnButtonShow() {
		EveryPlayController.instance.Show();
	}

	/// <summary>
	/// Escape closes the help dialog when it is showing; otherwise it leaves for the level list.
	/// </summary>
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (GameController.instance.helpDialog.gameObject.activeInHierarchy) {
				OnCloseHelp();
				return;
			}
			OnButtonHome();
		}
	}
}
