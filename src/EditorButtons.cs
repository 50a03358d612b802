/*
 * Switches interactivity of every UI control under this object; EditorController calls it with
 * false on deselect and, on select, according to the picked object's tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorButtons : Singleton<EditorButtons> {

	public void EnableButtons (bool isEnable) {

		Button[] buttons = GetComponentsInChildren<Button>();
		foreach (Button bt in buttons) {
			bt.interactable = isEnable;
			
		}

		// Buttons and Toggles are also Selectables, so this loop covers them again along with any
		// other controls.
		Selectable[] columns = GetComponentsInChildren<Selectable>();
		foreach (Selectable cl in columns) {
			cl.interactable = isEnable;
		}

		Toggle[] toggles = GetComponentsInChildren<Toggle>();
		foreach (Toggle tg in toggles) {
			tg.interactable = isEnable;
		}
	}
}
