/*
 * Drives the Android ads: an AdMob banner and interstitial, Facebook interstitials through
 * FacebookAdsWrapper, Unity Ads, and AdColony rewarded video. getInstance builds one instance, and
 * its constructor starts the AdMob loads and wires the AdColony callbacks. ShowInterstitial picks
 * a network by a call counter, and showRewardedVideo picks AdColony or Unity Ads at random with
 * the other as fallback. Video starts and completed views are passed to MysteryOpeningPrepare.
 */
using System;

using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

using PoqXert.MessageBox;
using UnityEngine.Advertisements;

public class AndroidAdsManager
{
	private BannerView bannerView;
	private InterstitialAd interstitial;

	AdNetwork lastAdType;

	readonly string adcolonyAppID = "YOUR_ADCOLONY_APP_ID";

	readonly string adcolonyZoneID = "YOUR_ADCOLONY_ZONE_ID";

	/// <summary>
	/// Counts ShowInterstitial calls starting at 1, so the 7th, 14th and every seventh call after
	/// that go to Unity Ads.
	/// </summary>
	int viewed = 1;

	public AndroidAdsManager()
	{
		Debug.Log("Initializing Android Ads Manager");
		RequestInterstitial();
		RequestBanner();
		AdColony.Configure("version:1.0", adcolonyAppID, adcolonyZoneID);
		AdColony.OnAdAvailabilityChange = adcolonyAdAvailabilityChange;
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnV4VCResult = OnV4VCResult;

		if (Advertisement.isSupported) 
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		else
			Debug.Log("Platform not supported");
	}

	private static AndroidAdsManager instance = null;

	public static AndroidAdsManager getInstance()
	{
		if(instance == null)
		{
			instance = new AndroidAdsManager();
		}
		return instance;
	}

	private void RequestBanner()
	{
		// In test mode no banner is created, so bannerView stays null and showBanner and
		// hideBanner skip it.
		if(!AppManager.testMode)
		{
			bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.SmartBanner, AdPosition.Top);
			bannerView.LoadAd(createAdRequest());
		}
	}

	private void RequestInterstitial()
	{
		// The previous ad, shown or missed, is released before a new one is made.
		if(interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		interstitial.LoadAd(createAdRequest());
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.AddKeyword("game")
				.AddKeyword("csgo")
					.AddKeyword("skins")
						.AddKeyword("counter strike")
							.Build ();
	}

	public void ShowInterstitial()
	{
		// viewed is 1 on the first call, so calls 1 to 6 take the branches below and call 7 goes
		// to Unity Ads; viewed rises on every path.
		if(viewed%7 == 0)
		{
			showUnityAdsNormal();
		}
		else if(AppManager.fbNetwork)
		{
			// Facebook and AdMob take turns.
			if(lastAdType != AdNetwork.FACEBOOK)
			{
				if(FacebookAdsWrapper.getInstance().ShowInterstitial())
					Debug.Log("Showing FB ad");
				else
					ShowAdMobInterstitial();
				
				// This is set even when Facebook had nothing loaded and AdMob filled in, so the
				// next call goes straight to AdMob.
				lastAdType = AdNetwork.FACEBOOK;
			}
			else
			{
				ShowAdMobInterstitial();
				lastAdType = AdNetwork.ADMOB;
			}
		}
		else
		{
			ShowAdMobInterstitial();
		}
		viewed++;
	}

	public void ShowAdMobInterstitial()
	{
		Debug.Log("[AdsManager] Showing interstital ad");
		// Both branches request a new interstitial, so a missed ad also starts the next load.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			RequestInterstitial();
		}
		else
		{
			Debug.LogWarning("Admob interstitial is not loaded.");
			RequestInterstitial();
		}
	}

	public void showBanner()
	{
		if(!AppManager.testMode && bannerView != null)
		{
			bannerView.Show();
		}
	}

	public void hideBanner()
	{
		if(bannerView != null)
			bannerView.Hide();
	}

	public void showRewardedVideo()
	{
		// Range on ints excludes the upper bound, so rnd is 1 or 2 with equal odds: 1 tries
		// AdColony first and 2 tries Unity Ads first.
		int rnd = UnityEngine.Random.Range(1, 3);
        
        // Restarts the interstitial timer so that a rewarded video is not followed by an
        // interstitial within the delay.
        AdHub.getInstance().resetAdTime();

		if(rnd == 1)
		{
			if(AdColony.IsV4VCAvailable(adcolonyZoneID))
			{
				showAdColonyVideo();
			}
			else
			{
				Debug.Log("[AdColony] V4VC Ad Not Available");

				if (Advertisement.IsReady())
				{
					showUnityAdVideo();
				}
				else
				{
					Debug.Log("[UnityAds] Ad Not Available");
					InfoToast.showToast("No ads available right now", 2);
				}
			}
		}
		else
		{
			if (Advertisement.IsReady())
			{
				showUnityAdVideo();
			}
			else
			{
				Debug.Log("[UnityAds] Ad Not Available");
				if(AdColony.IsV4VCAvailable(adcolonyZoneID))
				{
					showAdColonyVideo();
				}
				else
				{
					Debug.Log("[AdColony] V4VC Ad Not Available");
					InfoToast.showToast("No ads available right now", 2);
				}
			}
		}
        // Runs on every path, including when no ad was available.
        MysteryOpeningPrepare.getInstance().closePanel();
	}
    
	public void showAdColonyVideo()
	{
		if(AdColony.IsV4VCAvailable(adcolonyZoneID))
		{
			Debug.Log("Showing AdColony ad.");
			AdColony.ShowV4VC(true, adcolonyZoneID);
		}
	}

	public void showUnityAdVideo()
	{
		if (Advertisement.IsReady())
		{
			Debug.Log("Showing UnityAds ad.");
			Advertisement.Show("rewardedVideoZone", new ShowOptions {
				resultCallback = result => {
					Debug.Log("result:"+result.ToString());
					
					// The reward is granted only for a finished view; skipped or failed results
					// are only logged.
					if (result == ShowResult.Finished) {
						MysteryOpeningPrepare.getInstance().reward();
					}
				}
			});
			// Called as soon as Show is issued rather than from the callback, so onStart comes
			// before any reward.
			MysteryOpeningPrepare.getInstance().onStart();
		}
	}

	public void showUnityAdsNormal()
	{
		if (Advertisement.IsReady())
		{
			Debug.Log("Showing UnityAds ad.");
			Advertisement.Show("defaultZone", new ShowOptions {
				resultCallback = result => {
					Debug.Log("result:"+result.ToString());
				}
			});
		}
	}

	public void adcolonyAdAvailabilityChange(bool available, string zoneIdChanged)
	{
		if (available && adcolonyZoneID == zoneIdChanged)
		{
			Debug.Log("adcolony is now available");
		}
		else
		{
			Debug.Log("adcolony isn't now available");
		}
	}

	public void OnVideoStarted()
	{
		Debug.Log("Reward Video started");
		MysteryOpeningPrepare.getInstance().onStart();
	}

	/// <summary>
	/// Grants the reward only when the video reports success.
	/// </summary>
	public void OnV4VCResult(bool success, string currencyName, int currencyAwarded)
	{
		Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
		if(success)
			MysteryOpeningPrepare.getInstance().reward();
	}
}
