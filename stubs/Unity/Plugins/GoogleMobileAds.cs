// Stand-in for the Google Mobile Ads (AdMob) plug-in: banners and interstitials that record their requests and print what is shown.
using System.Collections.Generic;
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
		public readonly List<string> Keywords = new List<string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddKeyword(string keyword)
			{
				request.Keywords.Add(keyword);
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
		public readonly string UnitId;
		public AdRequest Request;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			UnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Request = request;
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
		public readonly string UnitId;
		AdRequest loaded;

		public InterstitialAd(string adUnitId)
		{
			UnitId = adUnitId;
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
	}
}
