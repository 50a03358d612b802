/*
 * Switches between two level tabs, plain levels and sQuest levels, whose buttons are this panel's
 * children. Start collects the children and opens the tab matching GameController.curWorld. Tab 1
 * is gated: while sQuest is locked and earned stars are below acssessQuest, a dialog offers to
 * cover the gap with gold stars, and OnUseGoldStars either spends that gap, unlocks sQuest and
 * opens the tab, or points the player to the shop. Opening a tab highlights and raises it, shows
 * its scroll view, hides the others' views and sets curWorld.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links a tab child to the scroll view it shows when selected.
/// </summary>
public class Tab : MonoBehaviour
{
    public GameObject scroll;
}





public class TabPanel : MonoBehaviour
{
    public Color tabActive = Color.white;
    public Color tabNotactive = Color.gray;
    public float activeShift;

    public ScrollMenu simpleScrollMenu;
    public ScrollMenu questScrollMenu;
    public int acssessQuest = 50;

    private GameObject[] tabs;
    private float startPositionY;

    void Start()
    {
        // One entry per direct child in hierarchy order; the index is the tab number OnTabClick
        // takes.
        tabs = new GameObject[transform.childCount];
        if (tabs != null)
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = transform.GetChild(i).gameObject;
            }

            Vector3 v = tabs[0].GetComponent<RectTransform>().position;
            // The first tab's y is the resting height for all tabs, and the active one is lifted
            // activeShift above it.
            startPositionY = v.y;
        }

        if (GameController.curWorld == LevelsWorlds.sQuest)
        {
            OnTabClick(1);
        }
        else
        {
            OnTabClick(0);
        }
    }

    public void OnUseGoldStars()
    {

        // Gold stars count toward the threshold: with acssessQuest 50, 40 earned stars and 15 gold
        // stars the check passes.
        if ((PlayerData.AllPlayerStarsCount() + PlayerData.goldStars) >= acssessQuest)
        {
            PurchaseUI.instance.Disable();
            //отнять нужное количество
            int diff = acssessQuest - PlayerData.AllPlayerStarsCount();
            // With 40 earned stars diff is 10, leaving 5 gold stars; when earned stars already
            // reach the threshold, diff is zero or less and nothing is taken.
            if (diff > 0 && diff <= PlayerData.goldStars)
            {
                PlayerData.goldStars -= diff;
            }

            // Clearing the lock lets OnTabClick(1) pass its gate from now on whatever the star
            // count.
            PlayerData.isSQuestLock = false;
            OnTabClick(1);
        }
        else
        {
            PurchaseUI.instance.ShowDialog(BuildAskBuyStarsMessage(), 
               Localizator.instance.GetText("Ok"), Localizator.instance.GetText("Buy"), ()=> {PurchaseUI.instance.OpenShop();});
        }
    }

    string BuildAskBuyStarsMessage()
    {
        string msg = Localizator.instance.GetText("Your do not have enought");
        int diff = acssessQuest - (PlayerData.AllPlayerStarsCount());

        // &1 receives the gold star count and &2 the shortfall in earned stars.
        msg = msg.Replace("&1", PlayerData.goldStars.ToString());
        msg = msg.Replace("&2", diff.ToString());
        return msg;
    }

    string BuildErrorStarsMessage()
    {
        int req = acssessQuest;
        int diff = req-(PlayerData.AllPlayerStarsCount());

        string msg = Localizator.instance.GetText("Your should have at least");
        msg = msg.Replace("&1", req.ToString());
        msg = msg.Replace("&2", diff.ToString());
        return msg;
    }

    void ShowAccessDialog()
    {
        // The Yes button runs OnUseGoldStars, which checks the totals again before unlocking.
        PurchaseUI.instance.ShowDialog(BuildErrorStarsMessage(),
                Localizator.instance.GetText("No"), Localizator.instance.GetText("Yes"), OnUseGoldStars);
    }

    public void OnTabClick(int number)
    {
        // All three conditions must hold to block: any other tab opens directly, and tab 1 opens
        // once earned stars reach acssessQuest or the lock is cleared.
        if (number == 1 && PlayerData.AllPlayerStarsCount() < acssessQuest && PlayerData.isSQuestLock)  
        {
            ShowAccessDialog();
        }
        else
        {
            if (tabs != null)
            {
                for (int i = 0; i < tabs.Length; i++)
                {
                    var rT = tabs[i].GetComponent<RectTransform>();
                    if (i == number)
                    {
                        tabs[i].GetComponent<Image>().color = tabActive;

                        rT.position = new Vector3(rT.position.x, startPositionY + activeShift, rT.position.z);
                        tabs[i].GetComponent<Tab>().scroll.SetActive(true);
                    }
                    else
                    {
                        rT.position = new Vector3(rT.position.x, startPositionY, rT.position.z);
                        tabs[i].GetComponent<Image>().color = tabNotactive;
                        tabs[i].GetComponent<Tab>().scroll.SetActive(false);
                    }
                }

                // Moving the chosen tab to the last sibling draws it above the other tabs.
                tabs[number].transform.SetSiblingIndex(tabs.Length - 1);
            }


            // Tab numbers other than 0 and 1 update the visuals but leave curWorld unchanged.
            switch (number)
            {
                case 0:
                    GameController.curWorld = LevelsWorlds.simple;
                    simpleScrollMenu.ShowLastOpenedLevel();
                    break;

                case 1:
                    GameController.curWorld = LevelsWorlds.sQuest;
                    questScrollMenu.UpdateButtons(0);
                    break;
            }
        }
    }
}
