using UnityEngine;
using UnityEngine.UI;

public class ScreenSize : MonoBehaviour {

	Text text;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame, so the label follows rotation and resolution changes.
		text.text = "W: " + Screen.width + " H: " + Screen.height;
	}
}
