using UnityEngine;
using System;
using AudienceNetwork;

public class AdsController : MonoBehaviour {

    public static AdsController instance;

    /// <summary>
    /// Raised on the frame after the network reports the reward, so a handler subscribed right
    /// after ShowRewardVideo still gets it.
    /// </summary>
    public static event Action OnRewardedVideoComplete;

    public string rewardedVideoPlacementId = "rewarded_video";

    private RewardedVideoAd rewardedVideoAd;
    private bool isLoaded;
    private bool isRewarded;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            LoadRewardedVideo();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    void LoadRewardedVideo()
    {
        rewardedVideoAd = new RewardedVideoAd(rewardedVideoPlacementId);
        rewardedVideoAd.RewardedVideoAdDidLoad = OnVideoLoaded;
        rewardedVideoAd.RewardedVideoAdComplete = OnVideoComplete;
        rewardedVideoAd.LoadAd();
    }

    void OnVideoLoaded()
    {
        isLoaded = true;
    }

    void OnVideoComplete()
    {
        isRewarded = true;
    }

    public bool IsHaveAds()
    {
        return isLoaded;
    }

    public void ShowRewardVideo()
    {
        isLoaded = false;
        rewardedVideoAd.Show();
        LoadRewardedVideo();
    }

    void Update()
    {
        if (isRewarded)
        {
            isRewarded = false;
            if (OnRewardedVideoComplete != null)
                OnRewardedVideoComplete();
        }
    }
}
