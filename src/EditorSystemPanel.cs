using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Side panel sliding between two anchored x positions.
/// </summary>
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

		// Only x changes; y keeps its current anchored value.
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
	
	IEnumerator coSave () {
		// Flags the screenshot grabber, which does the capture elsewhere.
		Screenshoot.instance.grab = true;

		yield return 0;
	}

	public void OnButtonSave () {
		StartCoroutine(coSave());
	}

	public void OnButtonLoad () {
	}

	public void OnButtonReset () {
	}

	public void OnButtonExit () {
	}
}
