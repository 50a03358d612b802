/*
 * Reveals the star image: it fades to opaque in 0.2 s and scales to 1 in 0.5 s with an OutBack
 * overshoot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameStar : MonoBehaviour {
	public Image image;

	public void EnableStar() {
		image.DOFade(1f, 0.2f);
		RectTransform rectTrans = image.GetComponent<RectTransform>();
		rectTrans.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
	}
}
