/*
 * Sets up and drives Windows ads through the Reign plugin: a banner created at once, and an
 * interstitial created only when AppManager.showAds is set. Both ad objects are static, and the
 * single instance is built through getInstance. Banner display depends on test mode and showAds,
 * and interstitial display goes through the Loaded event handler and XAMLConnection.
 */
using UnityEngine;
using Reign;

public class WindowsAdsManager
{
	private static Ad banner;
	private static InterstitialAd ad;
	
	public WindowsAdsManager()
	{
		Debug.Log("Initializing Windows Ads Manager");
		// The Editor_, WinRT_ and WP8_ fields each set the ad API, identifiers, position and size
		// for their own target.
		Reign.AdDesc bannerDesc = new Reign.AdDesc();
		bannerDesc.Visible = true;
		bannerDesc.EventCallback = adEvent;
		bannerDesc.Editor_AdAPI = Reign.AdAPIs.Windows_81_MicrosoftAdvertising;
		bannerDesc.Editor_AdGravity = AdGravity.BOTTOM_CENTER;
		bannerDesc.WinRT_AdAPI = AdAPIs.Windows_81_AdMob;
		bannerDesc.WinRT_MicrosoftAdvertising_ApplicationID = "YOUR_MS_ADS_APPLICATION_ID";
		bannerDesc.WinRT_MicrosoftAdvertising_UnitID = "YOUR_MS_ADS_UNIT_ID";
		bannerDesc.WinRT_MicrosoftAdvertising_AdGravity = AdGravity.TOP_CENTER;
		bannerDesc.WinRT_MicrosoftAdvertising_AdSize = WinRT_MicrosoftAdvertising_AdSize.TILE_300x50;
		bannerDesc.WP8_AdAPI = AdAPIs.Windows_81_AdMob;
		bannerDesc.WP8_MicrosoftAdvertising_ApplicationID = "YOUR_MS_ADS_APPLICATION_ID";
		bannerDesc.WP8_MicrosoftAdvertising_UnitID = "YOUR_MS_ADS_UNIT_ID";
		bannerDesc.WP8_MicrosoftAdvertising_AdGravity = AdGravity.TOP_CENTER;
		bannerDesc.WP8_MicrosoftAdvertising_AdSize = WP8_MicrosoftAdvertising_AdSize.DEFAULT_320x50;
		banner = AdManager.CreateAd(bannerDesc, adCreatedCallback);
		
		loadInterstital();
		
		InterstitialAdDesc interstitialAdDesc = new InterstitialAdDesc();
		interstitialAdDesc.EventCallback = eventCallback;
		interstitialAdDesc.WP8_AdAPI = InterstitialAdAPIs.AdMob;
		interstitialAdDesc.WP8_AdMob_UnitID = "YOUR_ADMOB_WP8_INTERSTITIAL_UNIT_ID";

		// With showAds off, ad stays null; showInterstital checks the same flag before using it.
		if(AppManager.showAds)
			ad = InterstitialAdManager.CreateAd(interstitialAdDesc, createdCallback);
	}

	private static WindowsAdsManager instance = null;
	// Static function for accessing singleton	
	public static WindowsAdsManager getInstance()
	{
		if(instance == null)
		{
			instance = new WindowsAdsManager();
		}
		return instance;
	}

	void eventCallback(InterstitialAdEvents adEvent, string eventMessage)
	{
		Debug.Log(adEvent);
 		if(adEvent == InterstitialAdEvents.Error)
			Debug.LogError(eventMessage);
		// Any Loaded event shows the interstitial at once, so loading and showing are not separate
		// steps.
		if(adEvent == InterstitialAdEvents.Loaded)
			ad.Show();
	}

	private void createdCallback(bool success)
	{
		Debug.Log(success);
		if(!success)
			Debug.LogError("Failed to create InterstitialAd!");
	}

	private void adCreatedCallback(bool succeeded)
	{
		string message = succeeded ? "Ads Succeded" : "Ads Failed";
		
		Debug.Log("Windows Banner: "+message);
	}
	
	private void adEvent(Reign.AdEvents adEvent, string eventMessage)
	{
		string result = string.Empty;
		// Events other than these three are logged with an empty description.
		switch (adEvent)
		{
		case Reign.AdEvents.Refreshed:
			result = "Refreshed";
			break;
		case Reign.AdEvents.Clicked:
			result = "Clicked";
			break;
		case Reign.AdEvents.AdError:
			result = "Error" + ": " + eventMessage;
			break;
		}
		Debug.Log("Ad: " + result);
	}

	public void showBanner()
	{
		// All three conditions must hold here, while hideBanner needs only a banner.
		if(!AppManager.testMode && banner != null && AppManager.showAds)
			banner.Visible = true;
	}

	public void hideBanner()
	{
		if(banner != null)
		{
			banner.Visible = false;
			banner.Refresh();
		}
	}

	public void showInterstital()
	{
		if(AppManager.showAds)
		{
			// This is guarded by the same flag that decides whether the constructor creates ad, so
			// ad has been assigned whenever this runs.
			ad.Cache();
			XAMLConnection.ShowInterstital();
		}
	}

	public void loadInterstital()
	{

	}
}
