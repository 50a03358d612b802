/*
 * Slides the settings panel along its anchored x axis with DOTween between closePosition and
 * openPosition, and spins the settings button while a slide runs; it also toggles the music and
 * sound preferences in PlayerData. SwitchState starts the slide and flips isOpen at once, so
 * Update reads the target state, and the tween's completion callback in Move ends the spin.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SettingsPanelType2 : Singleton<SettingsPanelType2>
{
    public float openPosition;
    public float closePosition;
    public float duration = 1f;
    public RectTransform buttonSettings;
    public Selectable music;
    public Selectable sound;
    public Button playButton;

    bool isOpen;
    RectTransform rt;
    bool isMove;

    void Move(float pos)
    {
        isMove = true;
        rt.DOAnchorPosX(pos, duration).OnComplete(() =>
        {
            isMove = false;
        });
    }

    public void EnablePlayButton()
    {
        playButton.interactable = true;
        GameController.haveRecordedVideo = true;
    }

    public void SwitchState()
    {
        
        if (isOpen)
            Move(closePosition);
        else
            Move(openPosition);

        isOpen = !isOpen;
    }

    // Use this for initialization
    void Start()
    {
        rt = GetComponent<RectTransform>();
        UpdatePanel();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (isMove)
        {
            // isOpen already holds the target state, so opening turns the button -4 degrees per
            // frame and closing turns it +4; the total turn depends on frame rate and duration.
            buttonSettings.Rotate(new Vector3(0, 0, !isOpen ? 4 : -4));
        }
	}

    void UpdatePanel()
    {
        music.interactable = PlayerData.isMusik;
        sound.interactable = PlayerData.isSound;
    }

    public void OnMusic()
    {
        PlayerData.isMusik = !PlayerData.isMusik;

        SoundManager.instance.PlayMusik(PlayerData.isMusik);
        UpdatePanel();
    }

    public void OnSound()
    {
        PlayerData.isSound = !PlayerData.isSound;
        UpdatePanel();
    }
}
