// Stand-in for the Google Mobile Ads plugin's Android clients: no network, an interstitial is
// loaded at once and showing it prints what would be shown.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
	internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		IAdListener listener;
		string adUnitId;
		bool loaded;

		public AndroidInterstitialClient(IAdListener listener)
		{
			this.listener = listener;
		}

		public void CreateInterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			listener.FireAdLoaded();
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void ShowInterstitial()
		{
			Debug.Log("ad: interstitial " + adUnitId);
			listener.FireAdOpened();
		}

		public void DestroyInterstitial()
		{
			loaded = false;
		}
	}

	internal class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		public AndroidBannerClient(IAdListener listener)
		{
		}

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) {}
		public void LoadAd(AdRequest request) {}
		public void ShowBannerView() {}
		public void HideBannerView() {}
		public void DestroyBannerView() {}
	}
}
