/*
 * Runs the save-and-restore variant of a level scene. Each finished line is handed to a
 * SaveGameManager; OnSaveGame serialises it to a string stored per curLevel in PlayerData, and
 * OnRestoreGame destroys rebuilt objects and rebuilds them from that string, raising an event for
 * each. Reaching the target stops the truck, locks input and counts 1 to 3 a second apart. A drop
 * unlocks input again; otherwise the game is marked ended and later target events are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSceneManager : Singleton<GameSceneManager> {
	public static string eOnGameRestore = "eOnGameRestore";

	public static string eOnGameSave = "eOnGameSave";

	public SaveGameManager sgm;

	public GameObject startMessage;

	public FlashMessage flashMessage;

	public GameObject endGameDialog;

	private string sData;

	private bool isDropTarget;

	private bool isGameEnd;

	private void Awake() {
		sgm = new SaveGameManager();
		isGameEnd = false;
	}

	public void OnDiskButton() {
		DiskDialog.instance.Show(true);
	}

	private IEnumerator coOnGameEnd() {
		Screenshoot.instance.grab = true;
		yield return 0;
	}

	private IEnumerator coEndGameCounter() {
		Truck.instance.TruckMove(false, DurectionTruck.down);
		DrawLineManager.instance.lockInput = true;
		// A drop is checked before each digit and again after the loop, so one arriving during the
		// final one-second wait still cancels the end.
		for (int i = 1; i <= 3; i++) {
			if (isDropTarget) {
				break;
			}
			EndGameCounter.instance.ShowDigit(i);
			yield return new WaitForSeconds(1f);
		}
		if (!isDropTarget) {
			isGameEnd = true;
			StartCoroutine(coOnGameEnd());
		}
		else {
			DrawLineManager.instance.lockInput = false;
		}
	}

	private void OnTarget(object arg) {
		if (!isGameEnd) {
			StopAllCoroutines();
			// The drop flag is cleared here, before the new count starts, so an old drop does not
			// stop it.
			isDropTarget = false;
			StartCoroutine(coEndGameCounter());
		}
	}

	private void OnDropTarget(object arg) {
		isDropTarget = true;
	}

	private void Start() {
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnNewLineObject);
		EventManager.Subscribe(TargetPosition.eOnTarget, OnTarget);
		EventManager.Subscribe(TargetPosition.eOnDropTarget, OnDropTarget);
		if (!GameController.isTestMode) {
			LevelLoader.LoadLevel(GameController.curLevel, GameController.curWorld);
		}
	}

	private void OnDestroy() {
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnNewLineObject);
		EventManager.Unsubscribe(TargetPosition.eOnTarget, OnTarget);
		EventManager.Unsubscribe(TargetPosition.eOnDropTarget, OnDropTarget);
	}

	public void OnSaveGame() {
		sgm.UpdateShapesData();
		sData = sgm.ToString();
		PlayerData.SaveLongLevel(sData, GameController.curLevel);
		EventManager.SetEvent(eOnGameSave, sgm);
		DiskDialog.instance.Show(false);
	}

	private void OnNewLineObject(object arg) {
		sgm.NewLineObject((List<Vector3>)arg, DrawLineManager.instance.goLine);
	}

	public void OnRestoreGame() {
		sgm.DestroyRebuildObjects();
		sData = PlayerData.LoadLongLevel(GameController.curLevel);
		Debug.Log(sData);
		// With no saved string the rebuilt objects are already gone and the disk dialog stays
		// open.
		if (sData != string.Empty) {
			sgm.FromString(sData);
			sgm.RestoreObjects();
			EventManager.SetEvent(eOnGameRestore, sgm);
			DiskDialog.instance.Show(false);
		}
	}
}
