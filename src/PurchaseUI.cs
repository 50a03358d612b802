using UnityEngine;
using UnityEngine.Purchasing;
using System;
using DG.Tweening;
using UnityEngine.UI;


/// <summary>
/// Modal overlay. Its own Image is faded in and set to block raycasts while a dialog or the shop is
/// open.
/// </summary>
public class PurchaseUI:Singleton<PurchaseUI> {

	private Image background;
	public GameObject shop;
	public DialogMessageUI dialog;
	public bool isEnabled;
	private Action OnBlueButton;

	public GameObject openLevelDialog;
	public GameObject errorDialog;

	public float fadeOnActive = 0.5f;
	public float fadeDuration = 1f;

	public void OnUseStar() {

		Singleton<LevelsUIHandle>.instance.OnButtonUseGoldStars();
		OnExitOpenLevelDialog();
	}

	public void OnShowVideo() {

		BaseService._instance.ShowRewardVideo();
		// Subscribes after starting the video. OnUnlockLvl unsubscribes itself, so the handler
		// stays attached until one completion arrives and then runs once.
		AdsController.OnRewardedVideoComplete += OnUnlockLvl;
		OnExitOpenLevelDialog();
	}

	private void OnUnlockLvl() {

		Singleton<PurchaseUI>.instance.Disable();
		Singleton<LevelsUIHandle>.instance.UnlockLevel();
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
		OnBlueButton = cnfOnBlueButton;
	}

	/// <summary>
	/// Enable caches the Image on first use. DisableBackground dereferences it directly, so Enable
	/// must have run before any exit or disable path.
	/// </summary>
	public void Enable() {

		isEnabled = true;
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
	/// Only hides the dialog; the background stays dimmed and keeps blocking input.
	/// </summary>
	public void OnDialogButtonBlue() {

		dialog.gameObject.SetActive(false);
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
