/*
 * Raises eOnHelpEnabled or eOnHelpDisabled, with a null argument, whenever this object is enabled
 * or disabled.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour {
	public static string eOnHelpEnabled = "OnHelpEnabled";

	public static string eOnHelpDisabled = "OnHelpDisabled";

	private void OnEnable() {
		EventManager.SetEvent(eOnHelpEnabled, null);
	}

	private void OnDisable() {
		EventManager.SetEvent(eOnHelpDisabled, null);
	}
}
