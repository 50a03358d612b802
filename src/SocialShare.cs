/*
 * Opens a prefilled share page in the browser and handles the rate dialog.
 */
using UnityEngine;

public class SocialShare : MonoBehaviour {

    public static string shareURL = "https://play.google.com/store/apps/details?id=com.obdano.brainitonthetruck";
    public string shareText = "Hey, check out new cool game Brain it on the truck! on Google Play!";
    public string photoURL = string.Empty;
    public GameObject rateDialog;
    bool shareCommand;

    public void OnTwitter()
    {
        Application.OpenURL("http://twitter.com/share?text=" + shareText + "&url=" + shareURL +
                            "&hashtags=brain,truck,branitout,draw,puzzle");
    }

    public void OnRevew()
    {
        // Each call marks the game rated, opens the store page at shareURL, hides the review
        // button and dialog, and adds 5 gold stars, so repeated calls add 5 each time.
        PlayerData.isRated = true;
        Application.OpenURL(shareURL);
        StartMenuUI.instance.buttonReview.SetActive(false);
        PlayerData.goldStars += 5;
        rateDialog.SetActive(false);
    }

    public void OnRateButton(bool activate)
    {
        rateDialog.SetActive(activate);
    }

}
