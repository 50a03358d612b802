/*
 * Destroys its GameObject the first time GameUIHandle raises eOnStartMoveButton with
 * DurectionTruck.up; other directions are ignored.
 */
using UnityEngine;

public class FingerFlash : MonoBehaviour {

	void OnStartMoveButton (object arg) {
		DurectionTruck button = (DurectionTruck)arg;
		switch (button) {
		case DurectionTruck.up:
			// Unsubscribing inside the callback works during dispatch because Unsubscribe swaps in
			// a new list, and it leaves the manager with no callback on the destroyed object.
			EventManager.Unsubscribe(GameUIHandle.eOnStartMoveButton,OnStartMoveButton);
			Destroy(gameObject);
			break;
		}
	}

	void Start () {
		EventManager.Subscribe(GameUIHandle.eOnStartMoveButton,OnStartMoveButton);


	}
}
