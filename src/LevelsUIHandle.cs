using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Level select. Each ScrollMenu's menuContainer holds the pages in order, each page 12 level
/// buttons with their Text as first child; button j of page i is level i * 12 + j (ScrollMenu's
/// page rule), and the slot of level 0 is hidden.
/// </summary>
public class LevelsUIHandle : Singleton<LevelsUIHandle> {

	// The world of levelsMenu: simple, underwater or space. questMenu (sQuest) is only in LevelsScene.
	public LevelsWorlds world;
	public ScrollMenu levelsMenu;
	public ScrollMenu questMenu;

	private int levelsPerSheet = 12;
	private int selectedLevel;

	void Start () {
		if (PlayerData.levelsData == null) {
			PlayerData.LoadData ();
		}
		UpdateView ();
	}

	private LevelData[] GetLevels(LevelsWorlds levelsWorld) {
		if (levelsWorld == LevelsWorlds.underwater)
			return PlayerData.underwaterLevelsData;
		if (levelsWorld == LevelsWorlds.space)
			return PlayerData.spaceLevelsData;
		if (levelsWorld == LevelsWorlds.sQuest)
			return PlayerData.sQuestLevelsData;
		return PlayerData.levelsData;
	}

	private string GetGameScene(LevelsWorlds levelsWorld) {
		if (levelsWorld == LevelsWorlds.underwater)
			return "UnderwaterScene";
		if (levelsWorld == LevelsWorlds.space)
			return "SpaceScene";
		if (levelsWorld == LevelsWorlds.sQuest)
			return "QuestOnTheGround";
		return "GameLevelScene";
	}

	public void UpdateView() {
		ShowButtons (levelsMenu, GetLevels (world));
		if (questMenu != null) {
			ShowButtons (questMenu, PlayerData.sQuestLevelsData);
		}
	}

	private void ShowButtons(ScrollMenu menu, LevelData[] levels) {
		Transform pages = menu.menuContainer.transform;
		for (int i = 0; i < pages.childCount; i++) {
			Transform page = pages.GetChild (i);
			for (int j = 0; j < page.childCount; j++) {
				int level = i * levelsPerSheet + j;
				Transform button = page.GetChild (j);
				if (level == 0) {
					button.gameObject.SetActive (false);
					continue;
				}
				string text = level.ToString ();
				if (levels [level].access == LevelAccessType.close) {
					text += " closed";
				} else if (levels [level].stars > 0) {
					text += " " + new string ('*', levels [level].stars);
				}
				// GetComponent on the child, since an inactive tab's buttons are inactive in hierarchy.
				button.GetChild (0).GetComponent<Text> ().text = text;
			}
		}
	}

	public void OnButtonLevel(int level) {
		SoundManager.PlaySound (SoundManager.buttonClick);
		if (GetLevels (GameController.curWorld) [level].access == LevelAccessType.close) {
			// Remembered for OnButtonUseGoldStars or UnlockLevel.
			selectedLevel = level;
			PurchaseUI.instance.ShowOpenLevelDialog ();
			return;
		}
		GameController.curLevel = level;
		GameController.isTestMode = false;
		PlayerData.lastOpenedLevel.world = GameController.curWorld;
		PlayerData.lastOpenedLevel.level = level;
		SceneManager.LoadScene (GetGameScene (GameController.curWorld));
	}

	public void OnButtonUseGoldStars() {
		PlayerData.goldStars -= 1;
		OpenSelectedLevel ();
	}

	// After a rewarded video.
	public void UnlockLevel() {
		OpenSelectedLevel ();
	}

	private void OpenSelectedLevel() {
		GetLevels (GameController.curWorld) [selectedLevel].access = LevelAccessType.open;
		UpdateView ();
	}
}
