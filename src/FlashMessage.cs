/*
 * Each time the object is enabled, it fades all images and the text together up to half alpha over
 * flashTime, then down to zero over another flashTime, then deactivates the object so the next
 * activation replays it. With a flashTime of 0.5, alpha peaks at 0.5 s and is gone at 1 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FlashMessage : MonoBehaviour {

	public Image [] images;
	public Text text;
	public float flashTime;

	void OnEnable () {
		Sequence seq = DOTween.Sequence();

		// The first image is appended at time 0 of the empty sequence, and the rest are inserted
		// at 0 so they run in parallel; images needs at least one element.
		seq.Append(images[0].DOFade(0.5f,flashTime));
		for(int i=1;i<images.Length;i++){
			seq.Insert(0f,images[i].DOFade(0.5f,flashTime));
		}
		seq.Insert(0f,text.DOFade(0.5f,flashTime));

		for(int i=0;i<images.Length;i++){
			// The fade-out tweens are inserted at flashTime, so they start exactly when the
			// fade-in ends.
			seq.Insert(flashTime,images[i].DOFade(0f,flashTime));
		}
		seq.Insert(flashTime,text.DOFade(0f,flashTime));
		seq.OnComplete(delegate 
		               {
			gameObject.SetActive(false);
			
		}
                       );
	}
}
