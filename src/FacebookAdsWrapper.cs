using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads and shows Facebook Audience Network interstitials on Android.
/// </summary>
public class FacebookAdsWrapper : MonoBehaviour
{
	private InterstitialAd interstitial;

	private bool isLoaded;


	//Facebook Audience Network insterstial ad

	public static FacebookAdsWrapper getInstance()
	{
		return GameObject.Find("GameManager").GetComponent<FacebookAdsWrapper>();
	}

	// Use this for initialization
	void Start ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			LoadInterstitial();
		}
	}

	public void LoadInterstitial()
	{
		// The previous ad, shown or missed, is released before a new one is made.
		if(this.interstitial != null)
			this.interstitial.Dispose();
		this.interstitial = new InterstitialAd("YOUR_FB_PLACEMENT_ID");

		// Register for ad events
		this.interstitial.Register(this.gameObject);
		
		// Set delegates to get notified on changes or when the user interacts with the ad.
		this.interstitial.InterstitialAdDidLoad = () => {
			Debug.Log("FB Interstitial ad loaded.");
			this.isLoaded = true;
		};
		this.interstitial.InterstitialAdDidFailWithError = (string error) => {
			Debug.LogWarning("FB Interstitial ad failed to load with error: " + error);
		};
		
		// Initiate the request to load the ad.
		this.interstitial.LoadAd();
	}

	/// <summary>
	/// Returns false when nothing is loaded so the caller can fall back; both paths start loading
	/// the next ad.
	/// </summary>
	public bool ShowInterstitial()
	{
		if (this.isLoaded)
		{
			this.interstitial.Show();
			// Cleared because a shown interstitial cannot be shown again.
			this.isLoaded = false;
			this.LoadInterstitial();
			return true;
		}
		else
		{
			this.LoadInterstitial();
			return false;
		}
	}
}
