/*
 * Shows a number as UI text that grows from a tenth of its size to full size over 1 s, then hides
 * it; Start hides the text until the first call.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndGameCounter : Singleton<EndGameCounter> {

	Text text;
	RectTransform rt;
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		rt = GetComponent<RectTransform>();
		text.enabled = false;
	}

	public void ShowDigit (int i) {
		text.text = i.ToString();
		rt.localScale = new Vector3(0.1f,0.1f,1f);
		text.enabled = true;
		rt.DOScale(new Vector3(1f,1f,1f),1f).OnComplete(delegate {
			text.enabled = false;
		});
	}


}
