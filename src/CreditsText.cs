/*
 * On awake, appends a contact line and the application version to the attached Text, if present.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsText : MonoBehaviour {
	// Use this for initialization
	void Awake ()
    {
        Text label = GetComponent<Text>();
        if (label != null)
        {
            label.text += "\nemail: contact@example.com\n2017 (v." + Application.version + ")";
        }
    }
}
