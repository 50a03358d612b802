/*
 * Static helpers that send Unity Analytics custom events for the review and ad-lock dialogs,
 * purchases, billing errors, ad shows, level ends and restarts, and help use. Level numbers pass
 * through World2Level, so underwater levels stay distinct from ground levels within a single level
 * parameter. The ad events send elapsed time cut to whole units, the per-session count, the
 * current level and the adsPoint as its integer value. EventBilling attaches star totals for both
 * worlds from PlayerData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class GameAnalitics : MonoBehaviour {

	/// <summary>
	/// The offset depends on GameController.curWorld at call time, not on the argument: underwater
	/// level 5 is sent as 1005, and any other world passes the level through unchanged.
	/// </summary>
	static int World2Level(int level) {

		if (GameController.curWorld == LevelsWorlds.underwater)
			return level + 1000;
		else
			return level;
	}

	/// <summary>
	/// Events with no parameters send an empty dictionary.
	/// </summary>
	public static void RevewDialogShow() {
		Analytics.CustomEvent("RevewDialogShow", new Dictionary<string, object>());
	}

	public static void RevewDialogCancel() {
		Analytics.CustomEvent("RevewDialogCancel", new Dictionary<string, object>());
	}

	public static void RevewDialogSuccsess() {
		Analytics.CustomEvent("RevewDialogSuccsess", new Dictionary<string, object>());
	}

	public static void AdsLockDialogShow() {
		Analytics.CustomEvent("AdsLockDialogShow", new Dictionary<string, object>());
	}

	public static void AdsLockDialogCancel() {
		Analytics.CustomEvent("AdsLockDialogCancel", new Dictionary<string, object>());
	}

	public static void AdsLockDialogSuccsess() {
		Analytics.CustomEvent("AdsLockDialogSuccsess", new Dictionary<string, object>());
	}

	/// <summary>
	/// Sends the clicked purchase id as its only parameter.
	/// </summary>
	public static void OnClickBuy(int id) {
		Analytics.CustomEvent("OnClickBuy", new Dictionary<string, object>
		                      {
			{ "id", id }
		});
	}

	/// <summary>
	/// The product id and the error code are sent exactly as given.
	/// </summary>
	public static void OnBillingError(string id, int errorCode) {
		Analytics.CustomEvent("OnBillingError", new Dictionary<string, object>
		                      {
			{ "id", id },
			{ "errorCode", errorCode },
		});
	}

	/// <summary>
	/// The level argument is offset for the current world before it is sent.
	/// </summary>
	public static void EventEndLevel(int level) {
		level = World2Level (level);
		Analytics.CustomEvent("EndLevel", new Dictionary<string, object>
		                      {
			{ "level", level }
		});
	}

	/// <summary>
	/// The (int) cast truncates the time, so 12.9 is sent as 12; the level comes from
	/// GameController.curLevel rather than from a parameter.
	/// </summary>
	public static void SucsesAdsShow(float time, adsPoint point, int countAdsPerSession) {
		int level = World2Level (GameController.curLevel);

		Analytics.CustomEvent("SucsesAdsShow", new Dictionary<string, object>
		                      {
			{ "time", (int)time },
			{ "count", countAdsPerSession },
			{ "level", level },
			{ "point", (int)point }
		});
	}

	/// <summary>
	/// This carries the same fields as SucsesAdsShow but under a separate event name.
	/// </summary>
	public static void LockAdsByTime(float time, adsPoint point, int countAdsPerSession) {
		int level = World2Level (GameController.curLevel);

		Analytics.CustomEvent("LockAdsByTime", new Dictionary<string, object>
		                      {
			{ "time", (int)time },
			{ "count", countAdsPerSession },
			{ "level", level },
			{ "point", (int)point},
		});
	}

	public static void EventRestart(int level) {
		level = World2Level (level);
		Analytics.CustomEvent("RestartLevel", new Dictionary<string, object>
		                      {
			{ "level", level }
		});
	}

	/// <summary>
	/// isConnected is sent as a boolean next to the world-offset level.
	/// </summary>
	public static void EventTouchHelp(int level, bool isConnected) {
		level = World2Level (level);
		Analytics.CustomEvent("EventTouchHelp", new Dictionary<string, object>
		                      {
			{ "level", level },
			{ "isConnected", isConnected }
		});
	}

	public static void EventDiscardHelp(int level) {
		level = World2Level (level);
		Analytics.CustomEvent("EventDiscardHelp", new Dictionary<string, object>
		                      {
			{ "level", level }
		});
	}

	public static void OnRestore() {
		Analytics.CustomEvent("OnRestore", new Dictionary<string, object>());
	}

	public static void EventBilling(string product) {
		// The stars are counted separately over the ground and underwater level data, so the
		// totals show progress in each world at the moment of purchase.
		int groundStars = PlayerData.StarsCount (PlayerData.levelsData);
		int waterStars = PlayerData.StarsCount (PlayerData.underwaterLevelsData);

		Analytics.CustomEvent("EventBilling", new Dictionary<string, object>
		                      {
			{ "product", product },
			{ "ground_stars", groundStars },
			{ "water_stars", waterStars }
		});
	}
}
