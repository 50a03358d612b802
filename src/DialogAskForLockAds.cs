using UnityEngine;
using UnityEngine.UI;

public class DialogAskForLockAds : MonoBehaviour 
{
	// Use this for initialization
	void OnEnable ()
    {
        // Looks up the Text on each enable and returns early when this object has none.
        text = GetComponent<Text>();
        if (text == null)
            return;
	}

    Text text;
}
