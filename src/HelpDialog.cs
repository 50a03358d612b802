/*
 * Prepares the help panel whenever it is shown: the video hint appears only when a non-empty link
 * exists for curLevel, and DrawHelpLines draws the level's hint lines. On disable every object
 * tagged HelpLines is destroyed at once, so the next opening draws a fresh set.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDialog : MonoBehaviour {
	public GameObject youtubeHit;

	private void Start() {
		SetHelpSprite();
	}

	private void OnEnable() {
		SetHelpSprite();
	}

	private bool IsHaveYoutubeHit() {
		return YoutubeLinks.instance != null
			&& GameController.curLevel < YoutubeLinks.instance.youtubeLinks.Length
			&& YoutubeLinks.instance.youtubeLinks[GameController.curLevel] != string.Empty;
	}

	private void SetHelpSprite() {
		youtubeHit.SetActive(IsHaveYoutubeHit());
		DrawHelpLines.instance.Draw(GameController.curLevel);
	}

	private void OnDisable() {
        var linesHelp = GameObject.FindGameObjectsWithTag("HelpLines");
        foreach (var lineHelp in linesHelp) {
            DestroyImmediate(lineHelp);
        }
    }
}
