/*
 * Wraps the Reign purchase manager as a lazily created singleton for one non-consumable ad removal
 * and three consumable case packs. Construction registers the four product IDs, restores purchases
 * and sets AppManager.showAds. Once the store is created, createdCallback requests prices, and
 * productInfoCallback stores them for getFormattedPrice. buyProduct sends a purchase to Reign, and
 * buyCallback grants the result: a case count to MysteryOpeningPrepare, or the ad removal.
 */
using System;
using UnityEngine;


//klasa sluzaca do zarzadzania zakupami
public class IAPManager
{
	
	/// <summary>
	/// Stays null until a price query succeeds, so getFormattedPrice returns "N/A" until then.
	/// </summary>
	public Reign.InAppPurchaseInfo[] productList;
	
	private readonly string mystery10Tag = "mystery10";
	private readonly string mystery30Tag = "mystery30";
	private readonly string mystery100Tag = "mystery100";
	private readonly string removeAdsTag = "removeAds";

	/// <summary>
	/// PlayerPrefs key for the local ad-removal marker written by removeAds and read by
	/// isAdsRemoved.
	/// </summary>
	private readonly string adsIAPtag = "RA_TAG";

	//instancja
	private static IAPManager instance = null;

	//uzywanie klasy
	public static IAPManager getInstance ()
	{
		// The first call also runs the constructor, so store initialisation happens on first use.
		if (instance == null) {
			instance = new IAPManager ();
		}
		return instance;
	}

	public IAPManager ( )
	{

		Reign.InAppPurchaseID[] iapIds = new Reign.InAppPurchaseID[4];
		// The same array serves the editor, Windows Store and WP8 settings below.
		iapIds [0] = new Reign.InAppPurchaseID (removeAdsTag, 1.99m, "$", Reign.InAppPurchaseTypes.NonConsumable);
		iapIds [1] = new Reign.InAppPurchaseID (mystery10Tag, 0.99m, "$", Reign.InAppPurchaseTypes.Consumable
	);
		iapIds [2] = new Reign.InAppPurchaseID (mystery30Tag, 2.49m, "$", Reign.InAppPurchaseTypes.Consumable
	);
		iapIds [3] = new Reign.InAppPurchaseID (mystery100Tag, 6.49m, "$", Reign.InAppPurchaseTypes.Consumable
	);


		
		Reign.InAppPurchaseManager.Init(new Reign.InAppPurchaseDesc()
		{
			Testing = true,
			Editor_InAppIDs = iapIds,
			WinRT_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.MicrosoftStore,
			WinRT_MicrosoftStore_InAppIDs = iapIds,
			WP8_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.MicrosoftStore,
			WP8_MicrosoftStore_InAppIDs = iapIds,
		}, 					
		                                        new Reign.InAppPurchaseCreatedCallbackMethod(createdCallback));
		
		Reign.InAppPurchaseManager.MainInAppAPI.Restore(null);
		// showAds is computed right after Restore, from the store's purchase state or the local
		// marker.
		AppManager.showAds = !isAdsRemoved ();
		Debug.Log ("Displaying ads: " + AppManager.showAds);
	}	

	private void createdCallback(bool succeeded)
	{
		Debug.Log ("InAppPurchaseManager: " + succeeded);
		Reign.InAppPurchaseManager.MainInAppAPI.GetProductInfo (new Reign.InAppPurchaseGetProductInfoCallbackMethod (productInfoCallback));		
	}

	//usuniecie reklam
	public void removeAds ()
	{
		// isAdsRemoved accepts exactly this stored value.
		PlayerPrefs.SetInt (adsIAPtag, 654);
		PlayerPrefs.Save ();
		AppManager.showAds = false;
	}

	//sprawdzenie czy uzytkownik ma obsluzone usuwanie reklam
	public bool isAdsRemoved ()
	{
		// Either source is enough: a store purchase of removeAdsTag or the local PlayerPrefs
		// marker.
		if (Reign.InAppPurchaseManager.MainInAppAPI.IsPurchased (removeAdsTag)) {
			return true;
		}
		if (PlayerPrefs.HasKey (adsIAPtag) && PlayerPrefs.GetInt (adsIAPtag) == 654) {	
			return true;
		}
				return false;
	}

	//sprawdzenie listy produktow sklepu
	private void productInfoCallback(Reign.InAppPurchaseInfo[] priceInfos, bool succeeded)
	{
		if (succeeded){
			foreach (Reign.InAppPurchaseInfo i in priceInfos)
			{
				Debug.Log("IAP Info:" + i.ID + "," + i.FormattedPrice);
			}
			
			productList = priceInfos;
		} else {
			Debug.LogWarning("IAP price query failed");
		}
	}

	//pobranie aktualnej ceny produktu w formie znakowej
	public string getFormattedPrice(string id)
	{
		if (productList != null) {
			foreach (Reign.InAppPurchaseInfo i in productList)
			{
				// The match is exact and case-sensitive, so ids must be spelled like the tags,
				// e.g. "removeAds".
				if( id == i.ID) {
					return i.FormattedPrice;
				}
			}
		}
		return "N/A";
	}

	//metoda wykorzystywana przy otwieraniu panelu kupna
	public void buyProduct(string id)
	{
		Debug.Log ("BUY PRODUCT: " + id);
		// An item the store already reports as purchased only shows a toast; Buy is not called.
		if (Reign.InAppPurchaseManager.MainInAppAPI.IsPurchased (id)) {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.ITEM_ALREADY_PURCHASED),2);
			
		
			return;
		}
		Reign.InAppPurchaseManager.MainInAppAPI.Buy (id,buyCallback);
	}

	//metoda wywolana przy kupieniu w konkretnym przypadku
	public void buyProduct(int id)
	{
		Reign.InAppPurchaseManager.MainInAppAPI.Buy (id,buyCallback);
	} 

	public void buyProduct(IAPType type) {
		// Lowercases the enum name, then restores the capital A so the ad-removal id matches
		// removeAdsTag.
		buyProduct (type.ToString().ToLower().Replace("removeads","removeAds"));
	}

	private void buyCallback(string inAppID, string receipt, bool succeeded)
	{
		
		if (succeeded) {
			// An index of -1 means Reign does not know the ID, and nothing is granted.
			int index = Reign.InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID (inAppID);
			
			if (index != -1) {
				Debug.Log ("Buy Status: " + inAppID + ": " + succeeded + " Index: " + index);
				
				if (!String.IsNullOrEmpty (receipt)) {
					Debug.Log ("Receipt: " + receipt);
				}
				// The three case packs grant 10, 30 or 100 cases; any other id containing
				// "mystery" grants nothing.
				if (inAppID.Contains ("mystery")) {
					MysteryOpeningPrepare reedemManager = MysteryOpeningPrepare.getInstance ();
					if (inAppID == mystery10Tag) {
						reedemManager.casesReedem (10);
					} else if (inAppID == mystery30Tag) {
						reedemManager.casesReedem (30);
					} else if (inAppID == mystery100Tag) {
						reedemManager.casesReedem (100);
					}
				} else if (inAppID == removeAdsTag) {
					removeAds ();
					InfoToast.showToast (Translator.getInstance ().getTranslation (Strings.ITEM_BOUGHT), 2);
					SoundPlayer.getInstance ().playResult (true);
				}
			} else {
				Debug.Log ("Transaction failed!");
			}

		} else {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.PURCHASE_FAILED),2);
		}
		
	}

}
