/*
 * After the camera renders a frame with grab set, captures the full screen into a texture and
 * shows it in an optional Image. It can also fade that image in or save the texture as a JPG.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;

public class Screenshoot:Singleton<Screenshoot> {

	public bool grab = false;
	public Image img;
	public Image doneIco;
	public Texture2D tex {
		get; private set;
	}

	public Transform endPosition;
  
	void OnPostRender() {

		int resWidth = Screen.width; 
		int resHeight = Screen.height;

		if (grab == true) {
			tex = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0, false);
			tex.Apply();
			
			if (img != null) {
				img.sprite = Sprite.Create(tex, new Rect(0, 0, resWidth, resHeight), new Vector2(0.4f,0.4f));
			}
			 // Cleared after one capture, so each request grabs exactly one frame.
			 grab = false;
		}
	}

	public void ShowScreenshoot() {
		img.DOFade(1, 0.5f);
		doneIco.DOFade(1, 0.5f);
	}

	public void SaveScreenhot() {
		// tex stays null until a capture has run.
		File.WriteAllBytes(ShareImage.imagePath, tex.EncodeToJPG());
	}	
}
