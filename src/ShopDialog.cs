/*
 * Shop dialog that refreshes its button state on Start and on every enable, and forwards purchase
 * and restore requests to PurchaseUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : Singleton<ShopDialog> {

    public Button[] shopButtons;
    bool isTextUpdated = false;
    public Button restore;

    // Use this for initialization
    void Start ()
    {
        UpdateView();
    }

    public void OnRestorePurchases()
    {
        // Restore reaches PurchaseUI only while PlayerData.isHaveBilling is false; otherwise the
        // call does nothing.
        if (!PlayerData.isHaveBilling)
        {
            PurchaseUI.instance.RestorePurchases();
        }
    }

    /// <summary>
    /// Returns the first Text under the object whose text is not exactly "Buy", or null when every
    /// Text matches or none exists.
    /// </summary>
    Text FindsTextField(GameObject go)
    {
        var childs = go.GetComponentsInChildren<Text>();
        foreach (var item in childs)
        {
            if (item.text != "Buy") 
            {
                return item;
            }

        }
        return null;
    }

    void OnEnable()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        // Button 0 is hidden when ads are off, and nothing here shows it again.
        if (!PlayerData.isAds)
            shopButtons[0].gameObject.SetActive(false);

        if (!isTextUpdated)
        {
            Text[] texts = new Text[shopButtons.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = FindsTextField(shopButtons[i].transform.parent.gameObject);
            }
            isTextUpdated = true;
        }

        if (restore != null)
        {
            restore.interactable = !PlayerData.isHaveBilling;
        }
    }

	public void OnShopButton(int i)
    {
        GameAnalitics.OnClickBuy(i);
        PurchaseUI.instance.Buy(i);
    }
	
}
