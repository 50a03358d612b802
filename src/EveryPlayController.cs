/*
 * Wraps Everyplay recording. In Start, the record toggle's interactable state follows current
 * readiness, and the ReadyForRecording event can later enable it but never disables it. OnDestroy
 * removes that handler. StartRecord tags the recording with the current level, and StopRecord sets
 * haveRecord only when a recording was actually running.
 */
using UnityEngine;
using UnityEngine.UI;


public class EveryPlayController : Singleton<EveryPlayController> {

	public Toggle recButton;

	public bool haveRecord = false;
	// Use this for initialization
	void Start () {
		Everyplay.ReadyForRecording += OnReadyForRecording;
		if (recButton) {
			recButton.interactable = Everyplay.IsReadyForRecording();
		}
	}

	public void OnReadyForRecording(bool enabled)
	{
		if (enabled && recButton) {
			recButton.interactable = true;
		}
	}

	public void StartRecord () {
		Everyplay.SetMetadata("level",GameController.curLevel.ToString());

		Everyplay.StartRecording();
	}

	public void StopRecord () {
		if (Everyplay.IsRecording()) {
			Everyplay.StopRecording();

			haveRecord = true;
		}
	}

	public void Show () {
		Everyplay.Show();
	}

	public void PlayLastRecording () {
		Everyplay.PlayLastRecording();
	}

	void OnDestroy () {
		Everyplay.ReadyForRecording -= OnReadyForRecording;
	}
}
