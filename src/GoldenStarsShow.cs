/*
 * Displays PlayerData.goldStars in the attached Text, refreshed every frame; UpdateView can also
 * be called directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldenStarsShow : Singleton<GoldenStarsShow> {
	private Text text;

	private void Start() {
		text = GetComponent<Text>();
		Invoke("UpdateView", 0.01f);
	}

	public void UpdateView() {
		text.text = PlayerData.goldStars.ToString();
	}

	void Update() {
		text.text = PlayerData.goldStars.ToString();
	}
}
