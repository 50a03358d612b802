using UnityEngine;
using UnityEngine.UI;

public class DialogAskForLockAds : MonoBehaviour 
{
	// Use this for initialization
	void OnEnable ()
    {
        // Looks up the Text on each enable.
        text = GetComponent<Text>();
	}

    Text text;
}
