/*
 * Runs the world-selection screen. Clicking a world loads its levels scene if it is unlocked.
 * Otherwise it opens a dialog saying how many stars are missing and offers to cover the gap with
 * gold stars. curWorld holds the world that was clicked last, so OnUnderwater or OnSpacewater must
 * run before the dialog's action or the message builders read it. Start unlocks worlds whose star
 * threshold is already met and subscribes to the billing event, which re-enables the shop and
 * redraws the lock icons. OnDestroy removes that subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldsSceneUI : Singleton<WorldsSceneUI>
{
    public GameObject uwLockIco;
    public GameObject uwKeyIco;
    public GameObject uwFadekIco;
    public GameObject waterStarView;

    public GameObject spLockIco;
    public GameObject spKeyIco;
    public GameObject spFadekIco;
    public GameObject spaceStarView;

    public GameObject noAdsIco;
    public Button buttonShop;

    public int countStars2UnlockUnderwater = 170;
    public int countStars2UnlockSpace = 220; // count stars to unlock space

    /// <summary>
    /// Only underwater or space is written here; the simple world is never stored.
    /// </summary>
    LevelsWorlds curWorld;
    public void OnSimple()
    {
        SoundManager.PlaySound(SoundManager.buttonClick);
        GameController.curWorld = LevelsWorlds.simple;
        SceneManager.LoadScene("LevelsScene");
    }

    /// <summary>
    /// Any world other than space uses the underwater threshold. With 170 needed and 150 earned,
    /// &amp;1 becomes 170 and &amp;2 becomes 20.
    /// </summary>
    string BuildErrorStarsMessage()
    {
        int countStarsToOpen = countStars2UnlockUnderwater;
        if (curWorld == LevelsWorlds.space)
            countStarsToOpen = countStars2UnlockSpace;
        int countStarNeedForOpenWorlds = countStarsToOpen - PlayerData.AllPlayerStarsCount();
        string sMesg = Localizator.instance.GetText("Your should have at least");
        sMesg = sMesg.Replace("&1", countStarsToOpen.ToString());
        return sMesg.Replace("&2", countStarNeedForOpenWorlds.ToString());
    }

    /// <summary>
    /// Same shortfall as above, but &amp;1 is the player's gold star balance rather than the
    /// threshold.
    /// </summary>
    string BuildAskBuyStarsMessage()
    {
        string sMesg = Localizator.instance.GetText("Your do not have enought");
        int countStarsToOpen = countStars2UnlockUnderwater;
        if (curWorld == LevelsWorlds.space)
            countStarsToOpen = countStars2UnlockSpace;
        int countStarNeedForOpenWorlds = countStarsToOpen - PlayerData.AllPlayerStarsCount();
        sMesg = sMesg.Replace("&1", PlayerData.goldStars.ToString());
        return sMesg.Replace("&2", countStarNeedForOpenWorlds.ToString());
    }

    void ShowErrorOpenWorld()
    {
        // OnUseGoldStars is passed as the dialog's action and acts on the world stored in
        // curWorld.
        PurchaseUI.instance.ShowDialog(BuildErrorStarsMessage(), Localizator.instance.GetText("No"), Localizator.instance.GetText("Yes"), OnUseGoldStars);
    }

    public void OnUnderwater()
    {
        curWorld = LevelsWorlds.underwater;
        if (!PlayerData.isUWLock)
        {
            GameController.curWorld = LevelsWorlds.underwater;
            SceneManager.LoadScene("UnderwaterLevelsScene");
        }
        else
        {
            SoundManager.PlaySound(SoundManager.buttonClick);
            ShowErrorOpenWorld();
        }
    }

    public void OnSpacewater()
    {
        curWorld = LevelsWorlds.space;
        if (!PlayerData.isSpaceLock)
        {
            GameController.curWorld = LevelsWorlds.space;
            SceneManager.LoadScene("SpaceLevelsScene");
        }
        else
        {
            SoundManager.PlaySound(SoundManager.buttonClick);
            ShowErrorOpenWorld();
        }
    }

    /// <summary>
    /// Shows each world's star view when it is unlocked and its lock, key and fade icons when it is
    /// locked. The no-ads icon appears when isAds is false.
    /// </summary>
    void UpdateView()
    {
        noAdsIco.SetActive(!PlayerData.isAds);

        waterStarView.SetActive(!PlayerData.isUWLock);
        uwLockIco.SetActive(PlayerData.isUWLock);
        uwKeyIco.SetActive(PlayerData.isUWLock);
        uwFadekIco.SetActive(PlayerData.isUWLock);

        spaceStarView.SetActive(!PlayerData.isSpaceLock);
        spLockIco.SetActive(PlayerData.isSpaceLock);
        spKeyIco.SetActive(PlayerData.isSpaceLock);
        spFadekIco.SetActive(PlayerData.isSpaceLock);
    }

    /// <summary>
    /// The billing result argument is ignored; only the purchase-dependent view is refreshed.
    /// </summary>
    void OnBilling(object arg)
    {
        buttonShop.interactable = true;
        UpdateView();
    }
    // получение андекрытия уровней за золотые звезды
    public void OnUseGoldStarsForWater()
    {
        // Unlocks when earned stars plus gold stars reach the threshold. With 170 needed, 160
        // earned and 15 gold, 175 >= 170, so 10 gold are spent and 5 remain.
        if (PlayerData.AllPlayerStarsCount() + PlayerData.goldStars >= countStars2UnlockUnderwater)
        {
            PurchaseUI.instance.Disable();
            int countDel = countStars2UnlockUnderwater - PlayerData.AllPlayerStarsCount();
            // When earned stars already reach the threshold, countDel is 0 or negative and no gold
            // is taken.
            if (countDel > 0 && countDel <= PlayerData.goldStars)
                PlayerData.goldStars -= countDel;
            PlayerData.isUWLock = false;
            GoldenStarsShow.instance.UpdateView();
            UpdateView();
        }
        else
        {
            // When there are not enough stars even with gold, the dialog's Buy action opens the
            // shop.
            PurchaseUI.instance.ShowDialog(BuildAskBuyStarsMessage(), Localizator.instance.GetText("Ok"), Localizator.instance.GetText("Buy"), () =>
            {
                PurchaseUI.instance.OpenShop();
            });
        }
    }
    // получение андекрытия уровней за золотые звезды
    public void OnUseGoldStarsForSpace()
    {
        // Same flow as the underwater unlock, using the space threshold and lock flag.
        if (PlayerData.AllPlayerStarsCount() + PlayerData.goldStars >= countStars2UnlockSpace)
        {
            PurchaseUI.instance.Disable();
            int countDel = countStars2UnlockSpace - PlayerData.AllPlayerStarsCount();
            if (countDel > 0 && countDel <= PlayerData.goldStars)
                PlayerData.goldStars -= countDel;
            PlayerData.isSpaceLock = false;
            GoldenStarsShow.instance.UpdateView();
            UpdateView();
        }
        else
        {
            PurchaseUI.instance.ShowDialog(BuildAskBuyStarsMessage(), Localizator.instance.GetText("Ok"), Localizator.instance.GetText("Buy"), () =>
            {
                PurchaseUI.instance.OpenShop();
            });
        }
    }

    /// <summary>
    /// Does nothing for any other world value.
    /// </summary>
    public void OnUseGoldStars()
    {
        if (curWorld == LevelsWorlds.space)
            OnUseGoldStarsForSpace();
        if (curWorld == LevelsWorlds.underwater)
            OnUseGoldStarsForWater();
    }

    public void OnShopButton()
    {
        PurchaseUI.instance.OpenShop();
    }

    void Start()
    {
        // Must be matched by the Unsubscribe in OnDestroy, or the event would keep calling into a
        // destroyed object.
        EventManager.Subscribe(PurchaseUI.eOnBilling, OnBilling);
        // Unlocks worlds once earned stars alone reach the threshold, without spending gold.
        if (PlayerData.isUWLock && PlayerData.AllPlayerStarsCount() >= countStars2UnlockUnderwater)
        {
            PlayerData.isUWLock = false;
        }
        if (PlayerData.isSpaceLock && PlayerData.AllPlayerStarsCount() >= countStars2UnlockSpace)
        {
            PlayerData.isSpaceLock = false;
        }
        // hide ico on unlocked world
        if (!PlayerData.isUWLock)
        {
            uwLockIco.SetActive(false);
            uwKeyIco.SetActive(false);
            uwFadekIco.SetActive(false);
        }
        if (!PlayerData.isSpaceLock)
        {
            spLockIco.SetActive(false);
            spKeyIco.SetActive(false);
            spFadekIco.SetActive(false);
        }

        // Applies the full lock and no-ads state after the thresholds have been checked.
        UpdateView();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape first closes an open purchase dialog; only when none is open does it go back to
        // the start scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PurchaseUI.instance.isEnabled)
            {
                PurchaseUI.instance.Disable();
                return;
            }
            SceneManager.LoadScene("StartScene");
        }

    }

    public void OnBackButton()
    {
        SceneManager.LoadScene("StartScene");
    }


    void OnDestroy()
    {
        EventManager.Unsubscribe(PurchaseUI.eOnBilling, OnBilling);
    }

}
