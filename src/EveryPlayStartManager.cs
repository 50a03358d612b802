/*
 * Public method that opens the Everyplay view.
 */
using UnityEngine;

public class EveryPlayStartManager : MonoBehaviour {

	public void Show() {
		Everyplay.Show();
	}
}
