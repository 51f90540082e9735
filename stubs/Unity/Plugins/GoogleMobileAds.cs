// Stand-in for the Google Mobile Ads (AdMob) plug-in: banners and interstitials that print what is shown.
using UnityEngine;

namespace GoogleMobileAds
{
	// The scripts import this namespace; it must hold a type to exist.
	internal static class Namespace { }
}

namespace GoogleMobileAds.Common
{
	// The scripts import this namespace; it must hold a type to exist.
	internal static class Namespace { }
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public AdRequest Build()
			{
				return request;
			}
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			Engine.Print("Ad: AdMob banner shown");
		}

		public void Hide()
		{
			Engine.Print("Ad: AdMob banner hidden");
		}
	}

	public class InterstitialAd
	{
		AdRequest loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = request;
		}

		public bool IsLoaded()
		{
			return loaded != null;
		}

		/// <summary>An interstitial shows once.</summary>
		public void Show()
		{
			if (loaded == null)
				return;
			loaded = null;
			Engine.Print("Ad: AdMob interstitial shown");
		}

		/// <summary>Releases the ad; it can no longer be shown.</summary>
		public void Destroy()
		{
			loaded = null;
		}
	}
}
