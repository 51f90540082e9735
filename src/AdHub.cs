/*
 * Routes banner and interstitial calls to the Android or Windows ad manager for the running
 * platform, and spaces interstitials out in time. Only the current platform's manager is fetched,
 * so each call repeats the same platform test before using it.
 */
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

using PoqXert.MessageBox;
using UnityEngine.Advertisements;

public class AdHub
{
	private AndroidAdsManager androidAdsManager;
	private WindowsAdsManager windowsAdsManager;

	
	/// <summary>
	/// Starting ten seconds back means that, with the 80 s default, the first interstitial may show
	/// 70 s after this instance is built.
	/// </summary>
	float lastAdTime = Time.time-10;
	float adSecondsDelay = 80;

	public AdHub()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			androidAdsManager = AndroidAdsManager.getInstance();
		}
		else if(PlatformUtils.isWindows())
		{
			windowsAdsManager = WindowsAdsManager.getInstance();
		}
	}

	private static AdHub instance = null;
	// Static function for accessing singleton
	public static AdHub getInstance()
	{
		if(instance == null)
		{
			instance = new AdHub();
		}
		return instance;
	}

	public void showBanner(bool b)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(b)
				androidAdsManager.showBanner();
			else
				androidAdsManager.hideBanner();
		}

		else if(PlatformUtils.isWindows())
		{
			if(b)
				windowsAdsManager.showBanner();
			else
				windowsAdsManager.hideBanner();
		}
	}

	public void setAdDelay(float delay)
	{
		Debug.Log("Setting new adDelay: "+delay);
		adSecondsDelay = delay;
	}

	public void reportInterstitalPlace()
	{
		// While an object named MSG(Clone) is in the scene, no interstitial is shown and the timer
		// is left alone.
		if(GameObject.Find("MSG(Clone)") != null)
			return;

		if(Time.time - lastAdTime > adSecondsDelay)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				androidAdsManager.ShowInterstitial();
			}
			else if(PlatformUtils.isWindows())
			{
				windowsAdsManager.showInterstital();
			}
			lastAdTime = Time.time;
		}
	}

	public void resetAdTime()
	{
		lastAdTime = Time.time;
	}
}
