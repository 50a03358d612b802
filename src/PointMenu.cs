using UnityEngine;

public class PointMenu: MonoBehaviour {

	public int number;

	/// <summary>
	/// number is the zero-based page index passed straight to the SetPosition of the ScrollMenu
	/// the dot belongs to (LevelsScene holds two).
	/// </summary>
	public void OnClick() {
		GetComponentInParent<ScrollMenu>().SetPosition(number);
	}
}
