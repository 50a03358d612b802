/*
 * Keeps a button's interactable state matched to whether the store reports ready, rechecking on
 * start, on each enable and on each billing-enabled event, which is unsubscribed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBuy : MonoBehaviour
{
	void Start()
	{
        EventManager.Subscribe(PurchaseUI.eOnBillingEnable, OnBillingEnable);
        UpdateView();
	}

    void OnEnable()
    {
        UpdateView();
    }

	void OnBillingEnable( object arg )
	{
		UpdateView();
	}

	void OnDestroy()
	{
        EventManager.Unsubscribe(PurchaseUI.eOnBillingEnable, OnBillingEnable);
	}

	void UpdateView()
	{
        Button button = GetComponent<Button>();
        button.interactable = PurchaseUI.instance.IsStoreReady();
	}
}
