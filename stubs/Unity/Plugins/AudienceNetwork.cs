// Stand-in for the Facebook Audience Network plug-in: an interstitial that loads at once and prints when shown.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd
	{
		public Action InterstitialAdDidLoad;
		public Action<string> InterstitialAdDidFailWithError;

		public InterstitialAd(string placementId)
		{
		}

		public void Register(GameObject gameObject)
		{
		}

		public void LoadAd()
		{
			if (InterstitialAdDidLoad != null)
				InterstitialAdDidLoad();
		}

		public void Show()
		{
			Engine.Print("Ad: Facebook interstitial shown");
		}

		/// <summary>Releases the ad; it reports nothing more.</summary>
		public void Dispose()
		{
			InterstitialAdDidLoad = null;
			InterstitialAdDidFailWithError = null;
		}
	}
}
