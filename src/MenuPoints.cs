using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page dots are the direct children in page order, each with an Image (and a PointMenu).
/// </summary>
public class MenuPoints : MonoBehaviour {

	public Color pointActive = Color.white;
	public Color pointNotactive = Color.gray;

	public void UpdateView(int step) {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).GetComponent<Image> ().color = i == step ? pointActive : pointNotactive;
		}
	}
}
