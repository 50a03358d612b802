/*
 * On each enable, the star button is usable with one or more gold stars and the video button only
 * when ads are available.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLevelDialog : MonoBehaviour
{
    public Button byGoldStarButton;
    public Button byVideoButton;

    void OnEnable()
    {
        byGoldStarButton.interactable = PlayerData.goldStars >= 1;
        Debug.Log(PlayerData.goldStars);
        byVideoButton.interactable = AdsController.instance.IsHaveAds();
        
    }
}
