/*
 * Runs the level-complete dialog. Each time it becomes active it fades its own Image to 0.95 alpha
 * over 0.3 seconds and shows the current level number. It also sets the play button from
 * GameController.haveRecordedVideo. ShowStars then reveals the earned stars one by one with a
 * sound. As a Singleton subclass it is reached through the shared instance, and duplicates are
 * destroyed on Awake.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : Singleton<WinDialog>
{

    private Image background;
    public Text levelNumber;
    public GameObject stars;
    public Button playButton;
    public float stepEnableStar = 1.0f; // delay before enable next star
    void Start()
    {
        background = GetComponent<Image>();
        if (background)
            background.DOFade(0.95f, 0.3f);
        if (levelNumber)
            levelNumber.text = "Level " + GameController.curLevel.ToString();
    }

    void OnEnable()
    {
        if (background)
            background.DOFade(0.95f, 0.3f);

        if (levelNumber)
        {
            levelNumber.text = "Level " + GameController.curLevel.ToString();
        }
        if (playButton != null)
            playButton.interactable = GameController.haveRecordedVideo;
    }

    /// <summary>
    /// In the sQuest world the stars object is a Text that counts up, so count 3 shows 1, 2, 3
    /// about 0.2 s apart. Other worlds light the first count GameStar children, stepEnableStar
    /// apart. A count of 0 does nothing.
    /// </summary>
    IEnumerator coShowStars(int count)
    {
        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            Text sText = stars.GetComponent<Text>();
            for (int i = 1; i <= count; i++)
            {
                sText.text = i.ToString();
                SoundManager.PlaySound(SoundManager.newStar);
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            // Child components come back in hierarchy order, which sets the order in which the
            // stars light up.
            GameStar[] starsArray = stars.transform.GetComponentsInChildren<GameStar>();
            for (int i = 0; i < count; i++)
            {
                SoundManager.PlaySound(SoundManager.newStar);
                starsArray[i].EnableStar();
                yield return new WaitForSeconds(stepEnableStar);
            }
        }
    }

    public void ShowStars(int count)
    {
        StartCoroutine(coShowStars(count));
    }

}
