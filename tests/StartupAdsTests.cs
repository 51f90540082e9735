/*
 * Tests start-up on each target platform: the remote settings fetch, update offer, genuine-app
 * check, custom banner campaigns, interstitial rotation, in-app purchases and small menu details.
 * Tests read the printed output: Harness.printed looks at everything printed, and since() returns
 * only what was printed after the previous call. Static switches such as the genuine flags, the
 * purchased IDs and the web proxy are restored in finally blocks so that later tests start from
 * the defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Start-up, ads, analytics, purchases and the small parts of the menus.
public class StartupAdsTests
{
	static int mark;

	/// What was printed since the last call.
	static string[] since()
	{
		// The mark is moved to the current end so the next call returns only newer lines.
		string[] lines = Harness.output.Skip(mark).ToArray();
		mark = Harness.output.Count;
		return lines;
	}

	static Transform child(Transform t, string name)
	{
		// Throws if t has no child with that name, which fails the test.
		return Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == name);
	}

	/// What a tab change shows after the wait.
	static string interstitial(float wait = 31)
	{
		// The default of 31 seconds is just past the 30-second adDelay the settings deliver at
		// start-up.
		Engine.Run(wait);
		// This call only discards older output, so the return below holds just the lines from the
		// tab change.
		since();
		TabManager.getInstance().openTab(TabManager.CASES);
		// Returns an empty string when the tab change showed no ad.
		return string.Join("|", since().Where(l => l.Contains("interstitial") || l.Contains("Unity Ads")));
	}

	[Fact]
	public void androidStartFetchesTheSettingsAndOffersTheUpdate()
	{
		Harness.start("Android");
		TabManager tabs = TabManager.getInstance();
		// The loading screen stays up until the engine has run for a few seconds.
		Assert.True(tabs.loadingScreen.activeSelf);
		Engine.Run(3);
		Assert.False(tabs.loadingScreen.activeSelf);
		Assert.True(tabs.menu.activeSelf);
		Assert.True(Harness.printed("Application is genuine"));
		Assert.True(Harness.printed("Setting new adDelay: 30"));
		Assert.True(AppManager.fbNetwork);
		Assert.True(Harness.printed("Displaying ads: True"));
		Assert.NotNull(GameObject.Find("GameAnalytics"));
		Assert.True(Harness.printed("MessageBox: [New version 1.1 available] New cases and knife finishes.\nFaster"));
		// Answering Ok to the update box opens the store page.
		Reign.MessageBoxManager.answer(Reign.MessageBoxResult.Ok);
		Assert.True(Harness.printed("OpenURL: https://play.google.com/store/apps/details?id=com.examplestudio.casesimulator"));
		// The game logs its events to GameAnalytics on Android.
		CaseManager.getInstance().setupOpening(6);
		GameObject.Find("OpeningPrepare").transform.GetChild(3).GetComponent<Button>().onClick.Invoke();
		Assert.True(Harness.printed("Analytics: GameAnalytics opened_chroma"));
	}

	[Fact]
	public void windowsTakesTheAdDelayAndTheXamlPageShowsInterstitials()
	{
		Harness.start("WSAPlayerX86");
		Engine.Run(3);
		Assert.True(Harness.printed("Windows Banner: Ads Succeded"));
		Assert.True(Harness.printed("Setting new adDelay: 30"));
		// Cancelling the update box must open no URL at all.
		Reign.MessageBoxManager.answer(Reign.MessageBoxResult.Cancel);
		Assert.False(Harness.printed("OpenURL"));
		Assert.True(Harness.printed("Analytics: Unity started"));
		Assert.Null(GameObject.Find("GameAnalytics"));
		Assert.Equal("XAML: interstitial shown", interstitial());
	}

	[Fact]
	public void aModifiedApplicationIsBlocked()
	{
		// Both flags are static, so the finally block restores them even if an assertion fails.
		Application.genuineCheckAvailable = true;
		Application.genuine = false;
		try
		{
			Harness.start();
			Engine.Run(3);
			Assert.True(Harness.printed("MessageBox: [Cheat suspicion] Modified application detected."));
			Assert.NotNull(GameObject.Find("MSG(Clone)"));
			// With the suspicion box up, time is stopped and tabs refuse to open.
			Assert.Equal(0, Time.timeScale);
			TabManager tabs = TabManager.getInstance();
			tabs.openTab(TabManager.OPTIONS);
			Assert.False(tabs.options.activeSelf);
		}
		finally
		{
			Application.genuineCheckAvailable = false;
			Application.genuine = true;
		}
	}

	[Fact]
	public void todaysCampaignReplacesTheNetworkBannerInItsLanguageOrWhenTheSettingsFail()
	{
		// The shipped web stub is copied into a temporary directory so that opener.json can be
		// rewritten without touching the original.
		string shipped = Path.Combine(Scene.assets(), "..", "stubs", "Server", "www");
		string www = Directory.CreateTempSubdirectory("campaign").FullName;
		string dir = Directory.CreateDirectory(Path.Combine(www, "RoboticaBallWeb")).FullName;
		foreach(string f in Directory.GetFiles(Path.Combine(shipped, "RoboticaBallWeb")))
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		string file = Path.Combine(dir, "opener.json");
		// The campaign date becomes today's day and month so that it counts as today's campaign.
		// Its language is first set to Polish, so on the default language no campaign matches and
		// the network banner stays.
		string json = File.ReadAllText(file).Replace("25/12", DateTime.Now.ToString("dd/MM"));
		File.WriteAllText(file, json.Replace("\"all\"", "\"polski\""));
		Harness.web(www);
		// The proxy address is saved so that the finally block can point it back after the test
		// changes it.
		WebProxy proxy = (WebProxy)HttpClient.DefaultProxy;
		Uri web = proxy.Address;
		try
		{
			Harness.start("Android");
			Engine.Run(3);
			Assert.True(Harness.printed("[Custom ads] No matching campaign found!"));
			Assert.True(Harness.printed("Ad: AdMob banner shown"));

			// Restoring the "all" language makes today's campaign match, so the custom image
			// replaces the network banner.
			File.WriteAllText(file, json);
			Harness.start("Android");
			Engine.Run(3);
			GameObject banner = GameObject.Find("bannerAd");
			Assert.NotNull(banner.GetComponent<Image>().sprite);
			Assert.True(Harness.printed("Ad: AdMob banner hidden"));
			Assert.False(Harness.printed("Ad: AdMob banner shown"));
			banner.GetComponent<BannerOperator>().customAdClick();
			Assert.True(Harness.printed("Analytics: GameAnalytics customAdClick 7"));
			Assert.True(Harness.printed("OpenURL: http://www.studio.example/"));

			// The image arrives while the banner has never been enabled.
			Harness.start("Android");
			// The replacement banner starts inactive, so the image is delivered to an object that
			// has never been enabled. Enabling it afterwards must neither throw nor bring back the
			// network banner.
			GameObject unseen = new GameObject("unseenBanner");
			unseen.SetActive(false);
			unseen.AddComponent<Image>();
			GameObject.Find("GameManager").GetComponent<AppManager>().bannerOperator = unseen.AddComponent<BannerOperator>();
			Engine.Run(3);
			Assert.True(Harness.printed("Custom ad successfully loaded."));
			unseen.SetActive(true);
			Assert.False(Harness.printed("Exception"));
			Assert.False(Harness.printed("Ad: AdMob banner shown"));

			// Settings without campaigns, or no JSON at all, leave the network banner.
			foreach(string text in new[] { "{\"ad_delay\": 30}", "<html>Service unavailable</html>" })
			{
				// The first text is JSON without campaigns and the second is not JSON. In both
				// cases start-up must go on without an exception and show the network banner.
				File.WriteAllText(file, text);
				Harness.start("Android");
				Engine.Run(3);
				Assert.False(Harness.printed("Exception"));
				Assert.True(Harness.printed("Ad: AdMob banner shown"));
			}

			// Nothing listens on port 1, so the settings query fails. No adDelay is set, and the
			// network banner is shown as the fallback.
			proxy.Address = new Uri("http://127.0.0.1:1");
			Harness.start("Android");
			Engine.Run(3);
			Assert.True(Harness.printed("Query fail"));
			Assert.False(Harness.printed("Setting new adDelay"));
			Assert.True(Harness.printed("Ad: AdMob banner shown"));
		}
		finally
		{
			proxy.Address = web;
			Harness.web(shipped);
		}
	}

	[Fact]
	public void androidInterstitialsWaitTheDelayAndTakeTurns()
	{
		Harness.start("Android");
		Engine.Run(3);
		since();
		TabManager.getInstance().openTab(TabManager.CASES);
		// Right after start-up the ad delay has not passed, so no interstitial appears.
		Assert.DoesNotContain(since(), l => l.Contains("interstitial"));
		Engine.Run(31);
		// The rating prompt is opened first. While it is up, a tab change shows no interstitial
		// even though the delay has passed.
		RateUs.getInstance().checkForRate();
		TabManager.getInstance().openTab(TabManager.CASES);
		Assert.DoesNotContain(since(), l => l.Contains("interstitial"));
		MsgBox.answer(DialogResult.NO);
		Engine.Frame();
		// The first call waits 0 because 31 seconds have already passed without an ad. The seven
		// ads alternate between the two networks for six turns, and the seventh falls to Unity
		// Ads.
		string[] shown = Enumerable.Range(0, 7).Select(i => interstitial(i == 0 ? 0 : 31)).ToArray();
		Assert.Equal(new[] { "Ad: Facebook interstitial shown", "Ad: AdMob interstitial shown", "Ad: Facebook interstitial shown",
			"Ad: AdMob interstitial shown", "Ad: Facebook interstitial shown", "Ad: AdMob interstitial shown", "Ad: Unity Ads defaultZone" }, shown);
	}

	[Fact]
	public void purchasesShowPricesAndFailUnpaid()
	{
		Harness.start();
		Engine.Run(3);
		TabManager.getInstance().openTab(TabManager.OPTIONS);
		// One frame lets the options tab fill in the store prices.
		Engine.Frame();
		GameObject removeAds = child(TabManager.getInstance().options.transform, "removeAds").gameObject;
		Assert.True(removeAds.activeSelf);
		Assert.Equal("$1.99", removeAds.GetComponentsInChildren<Text>()[1].text);
		GameObject.Find("GameManager").GetComponent<AppManager>().removeAds();
		Assert.True(Harness.printed("Store: buy removeAds"));
		Assert.True(Harness.printed("Toast: Purchase failed"));
		// The failed purchase leaves ads on.
		Assert.True(AppManager.showAds);

		// Opening 0 is the mystery case. With no mystery cases owned, starting it shows the panel
		// offering more, which is child 3.
		CaseManager.getInstance().setupOpening(0);
		MysteryOpeningPrepare mystery = MysteryOpeningPrepare.getInstance();
		mystery.startOpening();
		Engine.Frame();
		Transform more = mystery.transform.GetChild(3);
		Assert.True(more.gameObject.activeSelf);
		Assert.Equal(new[] { "Buy 30 mystery cases", "$2.49" }, more.GetChild(1).GetComponentsInChildren<Text>().Select(t => t.text));
		// The video offer is hidden on this default platform but shown on Android in the last
		// test.
		Assert.False(child(more, "video").gameObject.activeSelf);
		since();
		mystery.buyPack(30);
		Assert.Equal(new[] { "BUY PRODUCT: mystery30", "Store: buy mystery30", "Toast: Purchase failed" }, since());
		// The failed pack purchase adds no mystery cases.
		Assert.Equal(0, PlayerPrefs.GetInt("mystery_cases"));
	}

	[Fact]
	public void anOwnedAdRemovalIsNotBoughtAgainAndStopsInterstitials()
	{
		// PurchasedIDs is static, so it is cleared in finally to keep other tests from starting
		// with ads already removed.
		Reign.InAppPurchaseManager.PurchasedIDs.Add("removeAds");
		try
		{
			Harness.start("WSAPlayerX86");
			Engine.Run(3);
			Assert.True(Harness.printed("Displaying ads: False"));
			since();
			IAPManager.getInstance().buyProduct(IAPType.REMOVEADS);
			Assert.Equal(new[] { "BUY PRODUCT: removeAds", "Toast: You already own this item." }, since());
			// An empty result means the tab change after the delay showed no ad at all.
			Assert.Equal("", interstitial());
		}
		finally
		{
			Reign.InAppPurchaseManager.PurchasedIDs.Clear();
		}
	}

	[Fact]
	public void platformObjectsTitlePaddingAndTheFlashingBadge()
	{
		Harness.start("Android");
		Engine.Run(3);
		// On Android the title is padded with two leading spaces.
		Assert.Equal("  Case Simulator", child(TabManager.getInstance().menu.transform, "title").GetComponent<Text>().text);
		Image badge = GameObject.Find("case_Mystery Case").transform.GetChild(3).GetComponent<Image>();
		float alpha = badge.color.a;
		// The badge on the mystery case tile flashes, so its alpha changes within a tenth of a
		// second.
		Engine.Run(0.1f);
		Assert.NotEqual(alpha, badge.color.a);
		CaseManager.getInstance().setupOpening(0);
		MysteryOpeningPrepare.getInstance().startOpening();
		Engine.Frame();
		Assert.True(child(MysteryOpeningPrepare.getInstance().transform.GetChild(3), "video").gameObject.activeSelf);
	}
}
