// Stand-in for the Google Mobile Ads plugin's API: the interstitial hands every call on to the
// client that GoogleMobileAdsClientFactory gives it.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd : IAdListener
	{
		IGoogleMobileAdsInterstitialClient client;

		public InterstitialAd(string adUnitId)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request)
		{
			client.LoadAd(request);
		}

		public bool IsLoaded()
		{
			return client.IsLoaded();
		}

		public void Show()
		{
			client.ShowInterstitial();
		}

		public void Destroy()
		{
			client.DestroyInterstitial();
		}

		void IAdListener.FireAdLoaded() {}
		void IAdListener.FireAdFailedToLoad(string message) {}
		void IAdListener.FireAdOpened() {}
		void IAdListener.FireAdClosing() {}
		void IAdListener.FireAdClosed() {}
		void IAdListener.FireAdLeftApplication() {}
	}
}
