/*
 * Declares the callback delegate types, the banner size enum and the settings interface that ad
 * bridge code uses. Each ad kind (rewarded video, interstitial, ad view, native) has a public
 * success callback with no arguments and an error callback that takes a string. It also has an
 * internal pair with the same shape plus a leading int uniqueId. There is no logic here, only
 * signatures that implementations and callers must match.
 */
using UnityEngine;
using AudienceNetwork;

namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();

    public delegate void FBInterstitialAdBridgeCallback();

    public delegate void FBAdViewBridgeCallback();

    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public delegate void FBAdViewBridgeErrorCallback(string error);

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    /// <summary>
    /// Reports a validation result as a single bool, unlike the other callbacks.
    /// </summary>
    public delegate void FBNativeAdHandlerValidationCallback(bool success);

    /// <summary>
    /// The internal variants add an int uniqueId before any error text, which the public variants
    /// do not carry.
    /// </summary>
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// Three banner sizes, two by height and one rectangle.
    /// </summary>
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    }

    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);

        void setUrlPrefix(string urlPrefix);
    }
}
