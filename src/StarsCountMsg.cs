/*
 * Fills the attached Text with a localized message giving the star total needed to unlock the
 * underwater world and how many more the player needs, rebuilt on Start and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsCountMsg : MonoBehaviour {
        
	void Start () {
        Show();
    }

    void Show()
    {
        int inAll = WorldsSceneUI.instance.countStars2UnlockUnderwater;
        int playerStars = PlayerData.AllPlayerStarsCount();

        Text t = GetComponent<Text>();
        t.text = Localizator.instance.GetText("Your should have at least") + " " + inAll.ToString() + " " + Localizator.instance.GetText("stars") + "! \r\n" + 
            Localizator.instance.GetText("Your needs further")+ " " + (inAll - playerStars).ToString() +"!";
    }

    private void OnEnable()
    {
        Show();
    }
}
