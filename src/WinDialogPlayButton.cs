/*
 * Lets the button be pressed only when a recording is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinDialogPlayButton : MonoBehaviour {

	void OnEnable () {
        GetComponent<Button>().interactable = EveryPlayController.instance.haveRecord;
    }
	
}
