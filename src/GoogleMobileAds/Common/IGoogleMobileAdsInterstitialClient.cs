namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Google mobile ads interstitial client.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an interstitial ad view.
        /// </summary>
        /// <param name="adUnitId">Represents Ad unit that'll load on the
        /// interstitial ad.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Makes an interstitial ad request.
        /// </summary>
        /// <param name="request">Represents a binary request for an ad.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Whether the interstitial ad is loaded.
        /// </summary>
        /// <returns><c>true</c> if the interstitial is loaded, Otherwise,
        /// <c>false</c>.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial view.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial view.
        /// </summary>
        void DestroyInterstitial();
    }
}
