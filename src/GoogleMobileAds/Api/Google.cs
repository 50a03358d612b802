/*
 * Declares ad enums and two client interfaces for loading ads and reading custom native template
 * assets.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
    public enum NativeAdType {
        CustomTemplate
    }

    public enum Gender {
        Unknown,
        Male,
        Female
    }
}

namespace GoogleMobileAds.Common {
    using GoogleMobileAds.Api;

    /// <summary>
    /// A loader takes an AdRequest and reports the result through one of two events: failure or a
    /// loaded custom template ad.
    /// </summary>
    public interface IAdLoaderClient {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// Assets are looked up by string key as text or image bytes; clicks are reported by asset
    /// name.
    /// </summary>
    public interface ICustomNativeTemplateClient {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
