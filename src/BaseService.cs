using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using AudienceNetwork;

public class BaseService : MonoBehaviour {

    public static BaseService _instance;

    public string interstitialPlacementId = "end_level_interstitial";

    private InterstitialAd interstitialAd;
    private bool isInterstitialLoaded;
    private int countAdsPerSession;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
            LoadInterstitial();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    void LoadInterstitial()
    {
        interstitialAd = new InterstitialAd(interstitialPlacementId);
        interstitialAd.InterstitialAdDidLoad = OnInterstitialLoaded;
        interstitialAd.LoadAd();
    }

    void OnInterstitialLoaded()
    {
        isInterstitialLoaded = true;
    }

    /// <summary>
    /// The game has no banner; the no-ads purchase (PlayerData.isAds off) stops the interstitial.
    /// </summary>
    public void ShowAds(bool banner, bool interstitial, bool rewardVideo)
    {
        if (interstitial && PlayerData.isAds && isInterstitialLoaded)
        {
            isInterstitialLoaded = false;
            interstitialAd.Show();
            countAdsPerSession++;
            GameAnalitics.SucsesAdsShow(Time.time, adsPoint.endLevel, countAdsPerSession);
            LoadInterstitial();
        }
    }

    public void ShowRewardVideo()
    {
        AdsController.instance.ShowRewardVideo();
    }

    public static void LogEvent(string name)
    {
        Analytics.CustomEvent(name, new Dictionary<string, object>());
    }
}
