/*
 * Hands out ad clients for banners and interstitials. Both methods build the Android
 * implementation and pass the given listener through, without checking the platform.
 */
using UnityEngine;

namespace GoogleMobileAds
{
    internal class GoogleMobileAdsClientFactory
    {
        static internal GoogleMobileAds.Common.IGoogleMobileAdsBannerClient
            GetGoogleMobileAdsBannerClient(
            GoogleMobileAds.Common.IAdListener listener)
        {
            // Android
            return new Android.AndroidBannerClient(listener);
        }

        static internal GoogleMobileAds.Common.IGoogleMobileAdsInterstitialClient
            GetGoogleMobileAdsInterstitialClient(
            GoogleMobileAds.Common.IAdListener listener)
        {
            // Android
            return new Android.AndroidInterstitialClient(listener);
        }
    }
}
