/*
 * Runs the in-app store through Unity IAP and drives the dimmed overlay that hosts the shop, the
 * open-level dialog, the error dialog and a generic message dialog. Start registers each inventory
 * id and begins initialization. Once OnInitialized stores the controller and extensions, Buy and
 * RestorePurchases become usable and two events announce that billing is ready. ProcessPurchase
 * credits PlayerData and raises OnBilling. Each panel opens through Enable, which fades the
 * background image in and makes it catch clicks, and the close handlers fade it out through
 * DisableBackground.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;


public class PurchaseUI:Singleton<PurchaseUI>, IStoreListener {

	public static string eOnBilling = "OnBilling";
	public static string eOnBillingEnable = "OnBillingEnable";
	public static string eOnBillingDataUpdate = "OnBillingDataUpdate";

	private Image background;
	public GameObject shop;
	public DialogMessageUI dialog;
	public bool isEnabled;
	private Action OnBlueButton;

	public GameObject openLevelDialog;
	public GameObject errorDialog;

	public float fadeOnActive = 0.5f;
	public float fadeDuration = 1f;

	/// <summary>
	/// Its items map each product id to the stars added on purchase; Buy numbers the packs in the
	/// order of the keys.
	/// </summary>
	private mStoreInventory inventory = new mStoreInventory();
	private IStoreController storeController;
	private IExtensionProvider storeExtensions;

	/// <summary>
	/// The shop's packs are the inventory's items, in order: pack 0 turns ads off, the others
	/// add their count of gold stars.
	/// </summary>
	void Start() {

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string id in inventory.items.Keys) {
			// Only pack 0 is non-consumable, so the store can restore it, while star packs can be
			// bought again.
			builder.AddProduct(id, id == mStoreInventory.SHOP_PACK_0_ID ? ProductType.NonConsumable : ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// False until OnInitialized runs; Buy and RestorePurchases dereference the stored interfaces
	/// and need this to be true.
	/// </summary>
	public bool IsStoreReady() {

		return storeController != null;
	}

	/// <summary>
	/// Index 0 holds 0, so GetPrice returns an empty string for pack 0. Other prices are formatted
	/// with two decimals and an invariant dot, so 1.5 becomes $1.50.
	/// </summary>
	private static float[] prices = { 0f, mStoreInventory.SHOP_PACK_1_PRICE, mStoreInventory.SHOP_PACK_2_PRICE, mStoreInventory.SHOP_PACK_3_PRICE, mStoreInventory.SHOP_PACK_4_PRICE };

	public string GetPrice(int pack) {

		return prices[pack] > 0f ? "$" + prices[pack].ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
	}

	public void Buy(int pack) {

		// Copies the keys into a list so they can be indexed; pack 2 buys the third id in key
		// order.
		storeController.InitiatePurchase(new List<string>(inventory.items.Keys)[pack]);
	}

	public void RestorePurchases() {

		// Uses the Apple extension only. The callback logs the restore whatever the result, and
		// restored products arrive through ProcessPurchase.
		storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => GameAnalitics.OnRestore());
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {

		storeController = controller;
		storeExtensions = extensions;
		EventManager.SetEvent(eOnBillingEnable);
		EventManager.SetEvent(eOnBillingDataUpdate);
	}

	public void OnInitializeFailed(InitializationFailureReason error) {

		Debug.Log("Billing unavailable: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {

		string id = e.purchasedProduct.definition.id;
		if (id == mStoreInventory.SHOP_PACK_0_ID) {
			PlayerData.isAds = false;
		}
		// Adds the stars mapped to the id and marks the player as a buyer. Returning Complete
		// tells the store the purchase is handled and should not be delivered again.
		PlayerData.goldStars += inventory.items[id];
		PlayerData.isHaveBilling = true;
		GameAnalitics.EventBilling(id);
		EventManager.SetEvent(eOnBilling);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {

		GameAnalitics.OnBillingError(product.definition.id, (int)reason);
		// A failure can arrive with no panel open, so the background is enabled before the error
		// dialog shows.
		if (isEnabled == false) {
			Enable();
		}
		errorDialog.SetActive(true);
	}

	public void OnUseStar() {

		LevelsUIHandle.instance.OnButtonUseGoldStars();
		OnExitOpenLevelDialog();
	}

	public void OnShowVideo() {

		BaseService._instance.ShowRewardVideo();
		// Removing the handler before adding it keeps a single subscription however often the
		// video is offered; OnUnlockLvl and OnDestroy remove it again.
		AdsController.OnRewardedVideoComplete -= OnUnlockLvl;
		AdsController.OnRewardedVideoComplete += OnUnlockLvl;
		OnExitOpenLevelDialog();
	}

	void OnDestroy() {
		AdsController.OnRewardedVideoComplete -= OnUnlockLvl;
	}

	private void OnUnlockLvl() {

		PurchaseUI.instance.Disable();
		LevelsUIHandle.instance.UnlockLevel();
		AdsController.OnRewardedVideoComplete -= OnUnlockLvl;
	}

	public void OnExitOpenLevelDialog() {

		openLevelDialog.SetActive(false);	
		DisableBackground();
	}

	public void OnExitErrorDialog() {

		errorDialog.SetActive(false);
		DisableBackground();
	}

	public void ShowOpenLevelDialog() {

		if (isEnabled == false) {
			Enable();
		}
		openLevelDialog.SetActive(true);
	}

	public void OpenShop() {

		if (isEnabled == false) {
			Enable();
		}
		shop.SetActive(true);
	}

	public void ShowDialog(string msg, string buttonGrayMsg, string buttonBlueMsg, Action cnfOnBlueButton) {

		if (isEnabled == false) {
			Enable();
		}

		dialog.gameObject.SetActive(true);
		dialog.ShowMessage(msg, buttonGrayMsg, buttonBlueMsg);
		// Only OnDialogButtonBlue invokes this; the gray and exit buttons just close.
		OnBlueButton = cnfOnBlueButton;
	}

	public void Enable() {

		isEnabled = true;
		// The Image is fetched on the first Enable. DisableBackground uses it without this check,
		// so a panel must have been opened before any close handler runs.
		if (background == null) {
			background = GetComponent<Image>();
		}
		background.DOFade(fadeOnActive, fadeDuration);
		background.raycastTarget = true;
	}

	void DisableBackground() {

		isEnabled = false;
		background.DOFade(0, fadeDuration);
		background.raycastTarget = false;
	}

	/// <summary>
	/// Hides the message dialog and the shop; the open-level and error dialogs close through their
	/// own exit handlers.
	/// </summary>
	public void Disable() {

		DisableBackground();
		dialog.gameObject.SetActive(false);
		shop.SetActive(false);
	}

	public void OnDialogButtonExit() {

		Disable();
	}

	public void OnDialogButtonGray() {

		Disable();
	}

	/// <summary>
	/// Hides the dialog and runs the action ShowDialog stored; the background stays dimmed.
	/// </summary>
	public void OnDialogButtonBlue() {

		dialog.gameObject.SetActive(false);
		OnBlueButton();
	}

	public void OnShopExit() {
		DisableBackground();
		shop.SetActive(false);
	}

	public void OnShopOk() {

		DisableBackground();		
		shop.SetActive(false);
	}
}
