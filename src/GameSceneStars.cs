/*
 * Shows the level's star counter. Start sets countStars to 5; each finished line costs one star,
 * never going below 0, except that outside the sQuest world the first line is free. Star and
 * restore events only refresh the text with the current value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSceneStars : MonoBehaviour {
	private Text text;

	private bool isFirstFigure;

	private void OnNewLine(object arg) {
		if (GameController.curWorld == LevelsWorlds.sQuest) {
			if (GameController.countStars > 0) {
				GameController.countStars--;
			}
		}
		else if (isFirstFigure) {
			isFirstFigure = false;
		}
		else if (GameController.countStars > 0) {
			GameController.countStars--;
		}
		ShowStars();
	}

	private void ShowStars() {
		text.text = GameController.countStars.ToString();
	}

	private void OnAddStar(object arg) {
		text.text = GameController.countStars.ToString();
	}

	private void Start() {
		text = GetComponentInChildren<Text>();
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnNewLine);
		EventManager.Subscribe(Star.eAddStar, OnAddStar);
		EventManager.Subscribe(GameSceneManager.eOnGameRestore, OnAddStar);
		GameController.countStars = 5;
		isFirstFigure = true;
		ShowStars();
	}

	private void OnDestroy() {
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnNewLine);
		EventManager.Unsubscribe(Star.eAddStar, OnAddStar);
		EventManager.Unsubscribe(GameSceneManager.eOnGameRestore, OnAddStar);
	}
}
