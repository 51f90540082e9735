/*
 * Chooses between a custom campaign banner and the ad network banner. analyzeAds picks the first
 * campaign for today's date and the device language and asks WebQuery for its image; setImage or
 * queryFailed then calls setReady. customBanner records that the custom image is in place, and
 * queryReady records that the choice is settled. OnEnable uses both, so the network banner appears
 * only once no custom banner won.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

using System.Collections.Generic;
using MiniJSON;

public class BannerOperator : MonoBehaviour
{
	bool customBanner = false;
	bool queryReady = false; //singnals that query has been processed or fail
	int customAdCampaignID;
	string customAdURL = string.Empty;

	AdHub adhub;
	
	public static BannerOperator getInstance()
	{
		// Searches by name on each call, and GameObject.Find skips inactive objects.
		return GameObject.Find("bannerAd").GetComponent<BannerOperator>();
	}

	void OnEnable()
	{
		if(adhub == null)
			adhub = AdHub.getInstance();

		print("CUSTOM BANNER INFO: "+customBanner+" "+queryReady);

		if(!customBanner && queryReady)
			adhub.showBanner(true);
	}
	
	void Start()
	{
		
	}

	void OnDisable()
	{
		adhub.showBanner(false);
	}
	
	public void customAdClick()
	{
		print("Custom ad clicked");
		AnalyticsWrapper.logEvent("customAdClick", customAdCampaignID);
		Application.OpenURL(customAdURL);
	}

	public void analyzeAds(string text)
	{
		if(!gameObject.activeSelf)
			print("GAMEOBJECT NIE JEST AKTYWNY");

		// Null or empty text returns without calling setReady, so queryReady keeps its value.
		if(text == null || text == string.Empty)
			return;

		// Expects an "ads" list whose entries hold campaignID, date, lang, img_url and url as
		// strings; text that is no JSON object or has no "ads" counts as no matching campaign.
		var dict = Json.Deserialize(text) as Dictionary<string, object>;
		if(dict == null || !dict.ContainsKey("ads"))
		{
			setReady(false);
			return;
		}
		List<object> ads = (List<object>)dict["ads"];

		// Campaign dates are compared as day/month text and the year is ignored; on 5 March this
		// is 05/03.
		string currentDate = DateTime.Now.ToString("dd/MM");

		bool success = false;

		for(int i=0; i<ads.Count; i++)
		{
			var campaign = (Dictionary<string, object>)ads[i];

			string campaignId = (string)campaign["campaignID"];
			string date = (string)campaign["date"];
			string lang = (string)campaign["lang"];
			string imgUrl = (string)campaign["img_url"];

			if(currentDate == date)
			{
				// The lowered SystemLanguage name, such as english, must equal lang unless lang is
				// all.
				if(Application.systemLanguage.ToString().ToLower() == lang || lang == "all")
				{
					success = true;
					print("Matching campaign found!");
					// A campaignID that is not an integer ends the search at once, even if later
					// campaigns would match.
					if(int.TryParse(campaignId, out customAdCampaignID))
					{
						print("Custom banner customAdCampaignID: "+customAdCampaignID);
					}
					else
					{
						Debug.LogWarning("Could not convert string to int in adCampaignID");
						setReady(false);
						return;
					}

					customAdURL = (string)campaign["url"];

					print ("Preparing customAd image...");

					// The first matching campaign is the one shown, so its image, ID and URL
					// belong together.
					WebQuery.getInstance().downloadSprite(imgUrl, setImage, queryFailed, false);
					break;
				}
			}
		}
		
		if(!success)
		{
			print("[Custom ads] No matching campaign found!");
			setReady(false);
		}
	}
	
	public void setImage(Sprite image)
	{
		GetComponent<Image>().sprite = image;
		GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		if(adhub == null)
			adhub = AdHub.getInstance();
		// The network banner is hidden because the custom image now fills this slot.
		adhub.showBanner(false);

		setReady(true);
	}
	
	public void queryFailed(string text)
	{
		setReady(false);
	}

	public void setReady(bool custom)
	{
		if(custom)
		{
			print("Custom ad successfully loaded.");
			customBanner = true;
		}
		else
		{
			// An inactive object shows nothing now; OnEnable shows the network banner later
			// because queryReady is set below.
			if(gameObject.activeSelf)
			{
				if(adhub == null)
					adhub = AdHub.getInstance();
				adhub.showBanner(true);
			}
		}
		queryReady = true;
	}
}
