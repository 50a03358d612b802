/*
 * Shows the price for product index indx, and refreshes it on enable and each time PurchaseUI
 * raises its billing-data event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPrice : MonoBehaviour {

    public int indx;
    Text text;

    // Use this for initialization
    void Start () {
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
        EventManager.Subscribe(PurchaseUI.eOnBillingDataUpdate, OnBillingDataUpdate);
        // Called with null so the price appears at once, without waiting for the next event.
        OnBillingDataUpdate(null);
    }

    void OnBillingDataUpdate(object arg)
    {
        GetComponent<Text>().text = PurchaseUI.instance.GetPrice(indx);
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(PurchaseUI.eOnBillingDataUpdate, OnBillingDataUpdate);
    }

}
