/*
 * Pages a horizontal ScrollRect of level sheets, snapping to page positions spaced evenly over the
 * 0..1 normalized range. Start opens the page that holds the last opened level, or else the first
 * open level of the current world. Drags, arrow buttons and page dots move to a page through
 * GotoFixPosition, which updates the buttons and dots and eases the scroll there. Each button move
 * stops any running coroutine first, so two eases never run at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent (typeof(ScrollRect))]
public class ScrollMenu : Singleton<ScrollMenu> {

	ScrollRect scroll;
	public Button buttonLeft;
	public Button buttonRight;

	public GameObject menuContainer;
	public float menuStep;
	private int levelsPerSheet = 12;
	public int curMenu;
	public float pos;
	public MenuPoints mpoints;

	public int countMenu = 5;

	// LevelsScene holds two menus (levels and quests): Singleton's Awake would destroy the second.
	new void Awake () {
	}

	// Use this for initialization
	void Start () {
		scroll = GetComponent<ScrollRect>();
		countMenu =  menuContainer.transform.childCount ;
		countMenu = 5;
		// With five pages the step is 0.25, so page 3 sits at 0.75.
		menuStep = 1.0f / (countMenu - 1);
		ShowLastOpenedLevel();
	}

	/// <summary>
	/// Returns the first open level from index 1 upward, or 1 if none is open or the world is
	/// sQuest.
	/// </summary>
	private int GetLastLevel () {
		if (GameController.curWorld == LevelsWorlds.simple) {
			for (int i = 1; i < PlayerData.levelsData.Length; i++) {
				if (PlayerData.levelsData [i].access == LevelAccessType.open)
					return i;
			}
		}  

		if (GameController.curWorld == LevelsWorlds.underwater) {
			for (int i = 1; i < PlayerData.underwaterLevelsData.Length; i++) {
				if (PlayerData.underwaterLevelsData [i].access == LevelAccessType.open)
					return i;
			}
		}

		if (GameController.curWorld == LevelsWorlds.space) {
			for (int i = 1; i < PlayerData.spaceLevelsData.Length; i++) {
				if (PlayerData.spaceLevelsData [i].access == LevelAccessType.open)
					return i;
			}
		}
		return 1;
	}

	private int GetSheetByLastLevel(int level) {
		// There are twelve levels per sheet, so level 30 falls on sheet 2.
		return level / levelsPerSheet;
	}

	public void ShowLastOpenedLevel() {
		scroll = GetComponent<ScrollRect>();
		
		// A level of 0 means nothing recorded, as LoadData sets it, and the world must match for
		// the saved level to be used.
		int lastLevel = (PlayerData.lastOpenedLevel.world == GameController.curWorld &&
						PlayerData.lastOpenedLevel.level != 0) ? PlayerData.lastOpenedLevel.level : GetLastLevel ();
		int sheet = GetSheetByLastLevel(lastLevel);
		// Starts without easing, so the menu opens already on the page.
		StartCoroutine(GotoFixPosition(sheet, false));
	}
    
	private int GetStepByPos () {
		
		// Rounds the normalized position to the nearest page, clamped to 0..countMenu-1. For
		// example, at 0.4: step 1, stepPosition 0.25, and 0.4 > 0.375, so the result is page 2.
		int step = (int)(scroll.horizontalNormalizedPosition / menuStep);
		float stepPosition = step * menuStep;
		if (scroll.horizontalNormalizedPosition > stepPosition + (menuStep / 2)) {
			if (step < countMenu - 1)
				step++;
		} else if (scroll.horizontalNormalizedPosition < stepPosition - (menuStep / 2)) {
			if (step > 0)
				step--;
		}
		return step;
	}

	public void UpdateButtons(int step) {
		if (step == 0) {

			// In the quest world both arrows are disabled on page 0.
			if (GameController.curWorld == LevelsWorlds.sQuest) {
				buttonLeft.interactable = false;
				buttonRight.interactable = false;
			} else {
				buttonLeft.interactable = false;
				buttonRight.interactable = true;
			}

		} else if (step == countMenu - 1) {
			buttonLeft.interactable = true;
			buttonRight.interactable = false;
		}
		else { 
			buttonLeft.interactable = true;
			buttonRight.interactable = true;
		}

		if (mpoints != null) {
			mpoints.UpdateView(step);
		}
	}

	private IEnumerator GotoFixPosition(int step, bool isMove = true) {
		
		float fixPosition = step * menuStep;
		Debug.Log("GotoFixPosition = " + step + " " + isMove);
		UpdateButtons(step);

		if (isMove == true) {
			float dt = 0;
			while (dt < 1) {
				// Lerps toward the target with a factor that grows by frame time. After about one
				// second the loop ends, and the position is then set exactly.
				scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, fixPosition, dt);
				dt += Time.deltaTime;
				yield return 0;
			}	
		}
		scroll.horizontalNormalizedPosition = fixPosition;
	}
	public void SetPosition(int step) {
		StartCoroutine(GotoFixPosition(step, true));
	}

	public void OnDrag(bool isDrag) {
		if (isDrag == true) {
			// Stops any easing so the drag moves the scroll freely; on release the menu snaps to
			// the nearest page.
			StopAllCoroutines();
		} else {
			StartCoroutine(GotoFixPosition(GetStepByPos(), true));
		}
	}

	public void OnButtonLeft() {
		int step = GetStepByPos();
		if (step > 0) {
			step--;
			StopAllCoroutines();
			StartCoroutine(GotoFixPosition(step, true));
			SoundManager.PlaySound(SoundManager.buttonClick);
		}
	}

		public void OnButtonRight() {
		int step = GetStepByPos();
		if (step < countMenu - 1) {
			step++;
			StopAllCoroutines();
			StartCoroutine(GotoFixPosition(step, true));
			SoundManager.PlaySound(SoundManager.buttonClick);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
