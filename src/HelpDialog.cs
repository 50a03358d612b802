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
		// A hint video exists only when the level index is inside the links array and its entry is
		// not empty.
		bool haveYoutubeHelp = Singleton<YoutubeLinks>.instance != null
			&& GameController.curLevel < Singleton<YoutubeLinks>.instance.youtubeLinks.Length
			&& Singleton<YoutubeLinks>.instance.youtubeLinks[GameController.curLevel] != string.Empty;
		return haveYoutubeHelp;
	}

	private void SetHelpSprite() {
		youtubeHit.SetActive(IsHaveYoutubeHit());
		Singleton<DrawHelpLines>.instance.Draw(GameController.curLevel);
	}

	private void OnDisable() {
        // Help lines are destroyed immediately so the next OnEnable draws onto a clean scene.
        var linesHelp = GameObject.FindGameObjectsWithTag("HelpLines");
        foreach (var lineHelp in linesHelp) {
            DestroyImmediate(lineHelp);
        }
    }
}
