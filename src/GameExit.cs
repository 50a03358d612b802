/*
 * Escape closes the first open dialog in the order exit, rate, more games, or opens the exit
 * dialog when none is open; OnYes quits the application and OnNo hides the exit dialog.
 */
using UnityEngine;

public class GameExit : MonoBehaviour {
	public GameObject exitDialog;

	public GameObject rateDialog;

	public GameObject moreGamesDialog;

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (exitDialog.activeInHierarchy) {
				exitDialog.SetActive(false);
			}
			else if (rateDialog.activeInHierarchy) {
				rateDialog.SetActive(false);
			}
			else if (moreGamesDialog.activeInHierarchy) {
				moreGamesDialog.SetActive(false);
			}
			else {
				exitDialog.SetActive(true);
			}
		}
	}

	public void OnYes() {
		Application.Quit();
	}

	public void OnNo() {
		exitDialog.SetActive(false);
	}
}
