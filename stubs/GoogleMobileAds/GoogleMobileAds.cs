// Stands in for the Google Mobile Ads plug-in: the three types src/GoogleMobileAds/Api/Google.cs names.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
