/*
 * Opening the set URL requires a collider to receive mouse clicks.
 */
using UnityEngine;

public class YoutubeLogo : MonoBehaviour {

    public string youtubeurl;
	void OnMouseDown () {
        Application.OpenURL(youtubeurl);
	}
}
