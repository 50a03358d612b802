/*
 * Runs a slide-out editor panel. ChangePosition tweens the panel's anchored x to the open or the
 * closed point over 0.5 s and keeps its y; the overload without arguments toggles. The buttons
 * save the scene's level as JSON, reload the current level through LevelLoader, reload the active
 * scene, or go to StartScene. All of these act on GameController.curLevel and curWorld.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.IO;

public class EditorSystemPanel : MonoBehaviour {

	public float openPositionPoint;
	public float closePositionPoint;

	public SpriteRenderer sr;


	RectTransform rectTransform;

	bool isOpen = false;

	void Start () {

		rectTransform = GetComponent<RectTransform>();

	}

	public void ChangePosition () {
		ChangePosition(!isOpen);
	}

	public void ChangePosition (bool toOpen) {

		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		if (toOpen) {
			anchoredPosition.x = openPositionPoint;
			rectTransform.DOAnchorPos(anchoredPosition,0.5f);
		}
		else {
			anchoredPosition.x = closePositionPoint;
			rectTransform.DOAnchorPos(anchoredPosition,0.5f);
		}

		isOpen = toOpen;
	}
	
	/// <summary>
	/// StartCoroutine runs this body up to its first yield at once, so the grab flag is set before
	/// OnButtonSave writes the file.
	/// </summary>
	IEnumerator coSave () {
		Screenshoot.instance.grab = true;

		yield return 0;
	}

	/// <summary>
	/// Writes the scene's level shapes as the current level's file, where LevelLoader reads it.
	/// </summary>
	public void OnButtonSave () {
		StartCoroutine(coSave());
		GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
		level.Build();
		// The file goes under the project's Resources folder, using LevelLoader's path for the
		// current level and world plus a .json extension.
		string path = Path.Combine(Application.dataPath, "Resources", LevelLoader.GetLevelPath(GameController.curLevel, GameController.curWorld) + ".json");
		// This creates any missing folders on that path and does nothing if they already exist.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		// The JSON is pretty-printed, and any existing file for the level is overwritten.
		File.WriteAllText(path, JsonUtility.ToJson(level, true));
	}

	public void OnButtonLoad () {
		LevelLoader.LoadLevel(GameController.curLevel, GameController.curWorld);
	}

	public void OnButtonReset () {
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnButtonExit () {
		SceneManager.LoadScene("StartScene");
	}
}
