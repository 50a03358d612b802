/*
 * Shows or hides the dialog over a fading, raycast-blocking backdrop and locks drawing input while
 * shown; load is enabled only when a saved long level exists for the current level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DiskDialog : Singleton<DiskDialog> 
{
    public GameObject dialog;
    public Image fader;
    public Button load;

    public void Show( bool isShow )
    {
        DrawLineManager.instance.lockInput = isShow;
        dialog.SetActive(isShow);
        fader.raycastTarget = isShow;
        fader.DOFade((!isShow) ? 0 : 0.8f, 0.5f);
        if (isShow)
            load.interactable = PlayerData.LoadLongLevel(GameController.curLevel) != "";
    }

}
