/*
 * Plays a digit sprite that grows from almost nothing to five times its size while fading out over
 * 1 s, then raises eOnEndShow with that digit. inShow drops calls made while a digit is playing.
 */
using UnityEngine;
using DG.Tweening;

public class EndCounter : Singleton<EndCounter> {
	
	public Sprite[] sprites;
	public GameObject go;

	public static string eOnEndShow = "OnEndShow";
	
	SpriteRenderer sr;
	bool inShow = false;

	void Start () {
		sr = go.GetComponent<SpriteRenderer>();
	}

	public void ShowDigit(int digit) {
		
		// Digits are 1-based: ShowDigit(3) shows sprites[2], and digits beyond the array's length
		// are ignored.
		if (!inShow && digit - 1 < sprites.Length) {
			inShow = true;
			sr.sprite = sprites[digit - 1];
			// Alpha is reset to 1 because the previous show left it faded to 0.
			sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,1f);
			
			go.transform.localScale = new Vector3(0.01f,0.01f,1f);
			
			go.transform.DOScale(new Vector3(5f,5f,1f),1f);
			sr.DOFade(0f,1f).OnComplete(
				delegate {
					inShow = false;
					EventManager.SetEvent(eOnEndShow,digit);
				}
				);
		}
	}
	
}
