using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel driven by an Animator. The music and sound toggles show their on or off state
/// through `interactable`.
/// </summary>
public class SettingsPanel : Singleton<SettingsPanel>
{
    public Button[] panelButtons;
    public Selectable music;
    public Selectable sound;
    public GameObject help;
    public Button playButton;

    private Animator animator;

    private void LockPanelButtons(bool isLock)
    {
        if (panelButtons != null)
        {
            foreach (var item in panelButtons)
            {
                item.interactable = !isLock;
            }
        }
    }

    public bool isOpen()
    {
        return animator.GetBool("isOpen");
    }

    public void OnSettings()
    {
        
        // `willOpen` is the state after the toggle. The same value goes to GameController and to
        // the button lock, so the other panel buttons are locked while the panel is open.
        bool willOpen = !animator.GetBool("isOpen");
        GameController.instance.isSettingsOpen = willOpen;


        animator.SetBool("isOpen", !animator.GetBool("isOpen"));
        LockPanelButtons(willOpen);
    }

    public void Close()
    {
        GameController.instance.isSettingsOpen = false;
        animator.SetBool("isOpen", false);
        LockPanelButtons(false);
    }

    public void EnablePlayButton()
    {
        playButton.interactable = true;
    }

    public void Open()
    {
        
        GameController.instance.isSettingsOpen = true;
        animator.SetBool("isOpen", true);
    }

    void UpdatePanel()
    {
        // A toggle is shown as non-interactable while its setting is off.
        music.interactable = PlayerData.isMusik;
        sound.interactable = PlayerData.isSound;

        if (help != null)
        {
            // Help is hidden only below level 3 of the ground world. Every other level and world shows
            // it.
            if (GameController.curLevel < 3 && GameController.curWorld == LevelsWorlds.simple)
            {
                help.SetActive(false);
            }
            else
            {
                help.SetActive(true);
            }
        }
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

    // Use this for initialization
    void Start()
    {
        
        UpdatePanel();
        animator = GetComponent<Animator>();
        
        // When either object is missing, GameController's flag keeps its previous value.
        if (animator != null && GameController.instance != null)
        {
            GameController.instance.isSettingsOpen = animator.GetBool("isOpen");
        }
    }
	
}
