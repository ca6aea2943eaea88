namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Binary listener fired when there's a binary response or error for ad
    /// request.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Fired when an ad is successfully received.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Fired when an ad is failed to received.
        /// </summary>
        /// <param name="message">Failure reason.</param>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Fired when an ad is opened after a click. 
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Fired when the ad is closing.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Fired when the ad is closed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Fird when the user is about to leave the application.
        /// </summary>
        void FireAdLeftApplication();
    }

    /// <summary>
    /// Internal Google mobile ads banner client.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates a banner view.
        /// </summary>
        /// <param name="adUnitId">Ad unit that'll load on the banner.</param>
        /// <param name="adSize">Size of the banner.</param>
        /// <param name="position">Unity coordinates for banner view.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Makes an ad request.
        /// </summary>
        /// <param name="request">Represents a binary request for an ad.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner view.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destorys the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
