// Stand-in for the Reign plug-in: unpaid billing, message boxes answered by the host, and printed banner/interstitial ads.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Reign
{
	// --- In-app purchases ---
	public enum InAppPurchaseTypes { NonConsumable, Consumable }
	public enum InAppPurchaseAPIs { MicrosoftStore }
	public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);
	public delegate void InAppPurchaseGetProductInfoCallbackMethod(InAppPurchaseInfo[] priceInfos, bool succeeded);
	public delegate void InAppPurchaseBuyCallbackMethod(string inAppID, string receipt, bool succeeded);
	public delegate void InAppPurchaseRestoreCallbackMethod(bool succeeded);

	public class InAppPurchaseID
	{
		public string ID, CurrencySymbol;
		public decimal Price;

		public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
		{
			ID = id; Price = price; CurrencySymbol = currencySymbol;
		}
	}

	public class InAppPurchaseInfo
	{
		public string ID, FormattedPrice;
	}

	public class InAppPurchaseDesc
	{
		public bool Testing;
		public InAppPurchaseID[] Editor_InAppIDs, WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs;
		public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI;
	}

	public static class InAppPurchaseManager
	{
		/// <summary>The store's record of owned products. Nothing fills it but tests: the stand-in never sells.</summary>
		public static readonly HashSet<string> PurchasedIDs = new HashSet<string>();
		public static InAppPurchaseAPI MainInAppAPI;

		public static void Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod createdCallback)
		{
			// No store is contacted. The product list is picked by the platform name's prefix,
			// falling back to the editor list, and success is reported before Init returns.
			string p = Application.platform.ToString();
			InAppPurchaseID[] ids = p.StartsWith("WSA") ? desc.WinRT_MicrosoftStore_InAppIDs : p.StartsWith("WP8") ? desc.WP8_MicrosoftStore_InAppIDs : null;
			MainInAppAPI = new InAppPurchaseAPI(ids ?? desc.Editor_InAppIDs ?? new InAppPurchaseID[0]);
			if (createdCallback != null)
				createdCallback(true);
		}
	}

	public class InAppPurchaseAPI
	{
		readonly InAppPurchaseID[] ids;

		public InAppPurchaseAPI(InAppPurchaseID[] ids)
		{
			this.ids = ids;
		}

		/// <summary>
		/// The callback is never called here, whereas Reign reports the restore's outcome through
		/// it; nothing is restored.
		/// </summary>
		public void Restore(InAppPurchaseRestoreCallbackMethod callback)
		{
			Engine.Print("Store: restore purchases");
		}

		public bool IsPurchased(string inAppID)
		{
			return InAppPurchaseManager.PurchasedIDs.Contains(inAppID);
		}

		public void GetProductInfo(InAppPurchaseGetProductInfoCallbackMethod callback)
		{
			// Prices are formatted locally from the descriptor's own IDs rather than fetched from
			// the store, and the callback runs before this method returns.
			var infos = new InAppPurchaseInfo[ids.Length];
			for (int i = 0; i < ids.Length; i++)
				infos[i] = new InAppPurchaseInfo { ID = ids[i].ID, FormattedPrice = ids[i].CurrencySymbol + ids[i].Price.ToString(CultureInfo.InvariantCulture) };
			callback(infos, true);
		}

		public void Buy(string inAppID, InAppPurchaseBuyCallbackMethod callback)
		{
			// Every purchase fails with a null receipt and leaves PurchasedIDs unchanged, unlike
			// Reign, which runs the store's purchase flow.
			Engine.Print("Store: buy " + inAppID);
			if (callback != null)
				callback(inAppID, null, false);
		}

		public void Buy(int appIndex, InAppPurchaseBuyCallbackMethod callback)
		{
			Buy(ids[appIndex].ID, callback);
		}

		public int GetAppIndexForAppID(string inAppID)
		{
			return System.Array.FindIndex(ids, i => i.ID == inAppID);
		}
	}

	// --- Message boxes ---
	public enum MessageBoxTypes { OkCancel }
	public enum MessageBoxResult { Ok, Cancel }
	public delegate void MessageBoxCallback(MessageBoxResult result);

	public class MessageBoxOptions
	{
		public string OkButtonName = "Ok", CancelButtonText = "Cancel";
	}

	public static class MessageBoxManager
	{
		static bool open;
		static MessageBoxCallback openCallback;

		/// <summary>
		/// Nothing is drawn; the box only waits for the host to call answer.
		/// </summary>
		public static void Show(string title, string message, MessageBoxTypes type, MessageBoxOptions options, MessageBoxCallback callback)
		{
			options = options ?? new MessageBoxOptions();
			string buttons = type == MessageBoxTypes.OkCancel ? options.OkButtonName + "/" + options.CancelButtonText : options.OkButtonName;
			Engine.Print("MessageBox: [" + title + "] " + message + " {" + buttons + "}");
			open = true;
			openCallback = callback;
		}

		/// <summary>Host hook: the player presses a button; calls the callback once and closes the box. False when none is open.</summary>
		public static bool answer(MessageBoxResult r)
		{
			if (!open)
				return false;
			var callback = openCallback;
			open = false;
			openCallback = null;
			if (callback != null)
				callback(r);
			return true;
		}
	}

	// --- Banner ads ---
	public enum AdAPIs { Windows_81_MicrosoftAdvertising, Windows_81_AdMob }
	public enum AdGravity { BOTTOM_CENTER, TOP_CENTER }
	public enum WinRT_MicrosoftAdvertising_AdSize { TILE_300x50 }
	public enum WP8_MicrosoftAdvertising_AdSize { DEFAULT_320x50 }
	public enum AdEvents { Refreshed, Clicked, AdError }
	public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);
	public delegate void AdCreatedCallbackMethod(bool succeeded);

	public class AdDesc
	{
		public bool Visible;
		public AdEventCallbackMethod EventCallback;
		public AdAPIs Editor_AdAPI, WinRT_AdAPI, WP8_AdAPI;
		public AdGravity Editor_AdGravity, WinRT_MicrosoftAdvertising_AdGravity, WP8_MicrosoftAdvertising_AdGravity;
		public string WinRT_MicrosoftAdvertising_ApplicationID, WinRT_MicrosoftAdvertising_UnitID;
		public string WP8_MicrosoftAdvertising_ApplicationID, WP8_MicrosoftAdvertising_UnitID;
		public WinRT_MicrosoftAdvertising_AdSize WinRT_MicrosoftAdvertising_AdSize;
		public WP8_MicrosoftAdvertising_AdSize WP8_MicrosoftAdvertising_AdSize;
	}

	public class Ad
	{
		readonly AdDesc desc;

		public Ad(AdDesc desc)
		{
			this.desc = desc;
			Visible = desc.Visible;
		}

		public bool Visible
		{
			// Setting this only prints a line: no banner is drawn, and this stub gives the
			// property no getter.
			set { Engine.Print(value ? "Ad: banner shown" : "Ad: banner hidden"); }
		}

		/// <summary>
		/// Reports Refreshed at once, without loading any ad.
		/// </summary>
		public void Refresh()
		{
			if (desc.EventCallback != null)
				desc.EventCallback(AdEvents.Refreshed, "");
		}
	}

	public static class AdManager
	{
		public static Ad CreateAd(AdDesc desc, AdCreatedCallbackMethod createdCallback)
		{
			var ad = new Ad(desc);
			if (createdCallback != null)
				createdCallback(true);
			return ad;
		}
	}

	// --- Interstitial ads ---
	public enum InterstitialAdAPIs { AdMob }
	public enum InterstitialAdEvents { Loaded, Error }
	public delegate void InterstitialAdEventCallbackMethod(InterstitialAdEvents adEvent, string eventMessage);
	public delegate void InterstitialAdCreatedCallbackMethod(bool succeeded);

	public class InterstitialAdDesc
	{
		public InterstitialAdEventCallbackMethod EventCallback;
		public InterstitialAdAPIs WP8_AdAPI;
		public string WP8_AdMob_UnitID;
	}

	public class InterstitialAd
	{
		readonly InterstitialAdDesc desc;

		public InterstitialAd(InterstitialAdDesc desc)
		{
			this.desc = desc;
		}

		/// <summary>The desc names an ad network for Windows Phone 8 only: elsewhere nothing loads.</summary>
		public void Cache()
		{
			if (desc.EventCallback != null && Application.platform == RuntimePlatform.WP8Player)
				desc.EventCallback(InterstitialAdEvents.Loaded, "");
		}

		public void Show()
		{
			// Only prints a line; no ad is displayed and no further event follows.
			Engine.Print("Ad: Reign interstitial shown");
		}
	}

	public static class InterstitialAdManager
	{
		public static InterstitialAd CreateAd(InterstitialAdDesc desc, InterstitialAdCreatedCallbackMethod createdCallback)
		{
			var ad = new InterstitialAd(desc);
			if (createdCallback != null)
				createdCallback(true);
			return ad;
		}
	}
}
