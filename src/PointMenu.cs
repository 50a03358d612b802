using UnityEngine;

public class PointMenu: MonoBehaviour {

	public int number;

	/// <summary>
	/// number is the zero-based page index passed straight to ScrollMenu.SetPosition.
	/// </summary>
	public void OnClick() {
		Singleton<ScrollMenu>.instance.SetPosition(number);
	}
}
