// Stands in for the Audience Network ad SDK: ads load at once; showing one prints a line, a rewarded video then reports it completed.
using UnityEngine;

namespace AudienceNetwork
{
    public class RewardedVideoAd
    {
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete;

        private string placementId;

        public RewardedVideoAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            if (RewardedVideoAdDidLoad != null)
                RewardedVideoAdDidLoad();
        }

        public void Show()
        {
            EngineHost.Print("[ads] rewarded video " + placementId + " watched");
            if (RewardedVideoAdComplete != null)
                RewardedVideoAdComplete();
        }
    }

    public class InterstitialAd
    {
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;

        private string placementId;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            if (InterstitialAdDidLoad != null)
                InterstitialAdDidLoad();
        }

        public void Show()
        {
            EngineHost.Print("[ads] interstitial " + placementId + " shown");
        }
    }
}
