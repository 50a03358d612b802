/*
 * Backs the start menu: the sound and music buttons flip PlayerData flags and mirror them in each
 * button's interactable state, and other handlers open or close the credits and more-games
 * dialogs, load WorldsScene, or delete all PlayerPrefs. Start loads player data only when level
 * data is not present yet, hides the review button once the game is rated, and shows the test
 * button only in testMode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartMenuUI : Singleton<StartMenuUI> {
    
    public Selectable buttonMusik;
    public Selectable buttonSound;
    public GameObject creditsDialog;
    public GameObject buttonReview;

    public bool testMode;
    public GameObject testButton;

    public GameObject moreGamesDialog;
    public GameObject newInfoMoreGamesIco;

    /// <summary>
    /// Grants ads flag and 1000 gold stars; its button is visible only when testMode is set.
    /// </summary>
    public void OnTestButton()
    {
        PlayerData.isAds = true;
        PlayerData.goldStars = 1000;
    }

    void OnDataLoaded(object arg)
    {
        UpdateView();
    }
    
    public void OnResetAllData()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// interactable serves as the on/off indicator, so a disabled button means that setting is off.
    /// </summary>
    void UpdateView()
    {
        buttonMusik.interactable = PlayerData.isMusik;
        buttonSound.interactable = PlayerData.isSound;
    }

    public void OnButtonMoreGames()
    {
        SoundManager.PlaySound(SoundManager.buttonClick);

        newInfoMoreGamesIco.SetActive(false);
        PlayerData.newInfoMoreGames = true;

        moreGamesDialog.SetActive(true);
    }

    public void OnButtonMoreGamesClose()
    {
        SoundManager.PlaySound(SoundManager.buttonClick);
        moreGamesDialog.SetActive(false);
    }

    public void OnButtonPlay()
    {        
        SceneManager.LoadScene("WorldsScene");
        SoundManager.PlaySound(SoundManager.buttonClick);
    }

    // Use this for initialization
    void Start () {
        testButton.SetActive(testMode);
        // A null levelsData is taken to mean data was not loaded yet, so loading happens only
        // once.
        if (PlayerData.levelsData == null)
        {
            PlayerData.LoadData();
        }
        buttonReview.SetActive(!PlayerData.isRated);
        UpdateView();
        newInfoMoreGamesIco.SetActive(PlayerData.newInfoMoreGames);
	}

    public void OnSoundButton()
    {
        PlayerData.isSound = !PlayerData.isSound;
        buttonSound.interactable = PlayerData.isSound; 
    }

    public void OnMusikButton()
    {
        PlayerData.isMusik = !PlayerData.isMusik;
        buttonMusik.interactable = PlayerData.isMusik;
        // Music playback follows the new flag at once; the sound toggle has no matching call.
        SoundManager.instance.PlayMusik(PlayerData.isMusik);
    }
    
    public void OnIcoButton()
    {

    }

    public void OnCreditsDialog(bool isActive)
    {
        creditsDialog.SetActive(isActive);
    }
}
