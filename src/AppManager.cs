/*
 * Starts the app's services when the scene starts, checks that the build is genuine and pauses the
 * game if not, then on Android or Windows fetches a JSON settings file. The success callback waits
 * 1.75 seconds and parses it by platform: a newer version prompts an update dialog that can open
 * the store, an ad delay goes to AdHub, the fb_network flag is kept in a static field, and the raw
 * text goes to BannerOperator. A failed fetch marks the banner operator not ready.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PoqXert.MessageBox;
using Reign;
using System;
using System.Net;
using MiniJSON;
using UnityEngine.SocialPlatforms;

public class AppManager : MonoBehaviour {
    public InventorySupplier eqSupplier;
	public BannerOperator bannerOperator;
	public Translator translator;
	/// <summary>
	/// When true, Start skips Google Play sign-in, so it has to be set before Start runs.
	/// </summary>
	public static bool testMode;
	/// <summary>
	/// Set by Start when the platform can check the build and reports that it is not genuine.
	/// </summary>
	public static bool hackDetected = false;
	public static bool fbNetwork = false;
	public static bool showAds = true;
	
	/// <summary>
	/// Start queries one of these by platform; on any other platform no query is sent and respond
	/// never runs.
	/// </summary>
	private readonly string queryURLAndroid = "http://www.studio.example/RoboticaBallWeb/opener.json";
	private readonly string queryURLWindows = "http://www.studio.example/RoboticaBallWeb/openerWindows.json";

	void Start () {
		LeanTween.init();
		print("Platform:"+Application.platform);
		if(!testMode){
			GooglePlayWrapper.getInstance().Authenticate();
		}else{
			Debug.LogWarning("OPENING APP IN TEST MODE! FOR TESTING ONLY!");
		}
		AdHub.getInstance();
		RareSkins.initList();
		RateUs.getInstance();
		AnalyticsWrapper.init();
		translator = Translator.getInstance();
		if(eqSupplier != null){
			eqSupplier.supplySkins();
		}

		Application.targetFrameRate = 60;
		//remove Editor preview
		Outline[] outlines = GameObject.Find("Canvas").GetComponentsInChildren<Outline>(true);
		foreach(Outline o in outlines){
			o.enabled = false;
		}
		print("Device Model: "+SystemInfo.deviceModel);
		//if platform supports check
		if(Application.genuineCheckAvailable && !Application.genuine)
		{
			//application is modified, disable gameplay
			Debug.LogWarning("APPLICATION IS NOT GENUINE!");
			Debug.LogWarning("Hacked application suspicion. Model: "+SystemInfo.deviceModel+", version: "+Application.version+", system: "+SystemInfo.operatingSystem+", IP: "+getIP());
			hackDetected = true;
			MsgBox.Show(0, "Modified application detected. Try to reinstall game. If you believe that application files on this device were not manually modified contact us at contact@studio.example", "Cheat suspicion", MsgBoxButtons.OK, MsgBoxStyle.Warning, new DialogResultMethod(close), true, "OK", string.Empty, string.Empty);
			// Pausing time stops scaled-time gameplay; the dialog's callback close does nothing,
			// so the game stays paused.
			Time.timeScale = 0;
		}else{
			print("Application is genuine");
		}
		
		if(Application.platform == RuntimePlatform.Android){
			WebQuery.getInstance().sendQuery(queryURLAndroid, respond, queryFail, false);
		}else if(PlatformUtils.isWindows()){
			WebQuery.getInstance().sendQuery(queryURLWindows, respond, queryFail, false);
		}
		IAPManager.getInstance();
	}

	public void close(int id, DialogResult btn){
	}
	
	/// <summary>
	/// Resolves this machine's host name through DNS and returns the last address in its list.
	/// </summary>
	private string getIP(){
		string ip = string.Empty;
		ip = Dns.GetHostName();
		IPHostEntry i = Dns.GetHostEntry(ip);
		IPAddress[] iparrays = i.AddressList;
		return iparrays[iparrays.Length - 1].ToString();
	}
	
	public void respond (string text){
		StartCoroutine(query(text));
	}
	
	IEnumerator query(string text){
		// WaitForSeconds runs on scaled time, so after the genuine check sets timeScale to 0 this
		// never resumes and the settings are not applied.
		yield return new WaitForSeconds(1.75f);
		if(Application.platform == RuntimePlatform.Android){
			analyzeAndroid(text);
	}else if(PlatformUtils.isWindows()){
		analyzeWindows(text);
	}
}

public void analyzeAndroid(string text){
	print ("CURRENT VERSION: "+Application.version);
	// If the text is not a JSON object, the cast gives null and an empty dictionary is used, so
	// every key check below fails.
	Dictionary<string,object> settings = Json.Deserialize(text) as Dictionary<string, object> ?? new Dictionary<string, object>();
	if(settings.ContainsKey("newest_version") && settings.ContainsKey("newest_version_lore")){
		string newestVersion = (string)settings["newest_version"];
		string loreOfUpdate = (string)settings["newest_version_lore"];
		checkVersion(newestVersion, loreOfUpdate);
	}
	
	if(settings.ContainsKey("ad_delay")){
		// MiniJSON gives numbers with a fraction as double and whole numbers as long; both convert.
		float delay = Convert.ToSingle(settings["ad_delay"]);
		AdHub.getInstance().setAdDelay(delay);
	}
	if(settings.ContainsKey("fb_network")){
		// fb_network must be a whole number. Values below 1 set it to false; 1 or more set it to
		// true.
		long number = (long)settings["fb_network"];
		if(number < 1){
			fbNetwork = false;
		}else{
			fbNetwork = true;
		}
	}
	// BannerOperator receives the raw text, whatever the keys above held.
	bannerOperator.analyzeAds(text);
	print ("Facebook Audience Network: "+fbNetwork);
}


/// <summary>
/// Same steps as analyzeAndroid, except that fb_network is not read.
/// </summary>
public void analyzeWindows(string text){
	print ("CURRENT VERSION: "+Application.version);
	Dictionary<string,object> settings = Json.Deserialize(text) as Dictionary<string, object> ?? new Dictionary<string, object>();
	if(settings.ContainsKey("newest_version") && settings.ContainsKey("newest_version_lore")){
		string newestVersion = (string)settings["newest_version"];
		string loreOfUpdate = (string)settings["newest_version_lore"];
		checkVersion(newestVersion, loreOfUpdate);
	}
	
	if(settings.ContainsKey("ad_delay")){
		float delay = Convert.ToSingle(settings["ad_delay"]);
		AdHub.getInstance().setAdDelay(delay);
	}
	bannerOperator.analyzeAds(text);
}

public void checkVersion(String version, String lore){
	// Skips an empty or identical version, then compares numerically: current 1.2 and newest 1.10
	// give 1.10 > 1.2, so the dialog appears, although plain string order would put 1.10 first.
	if(version != string.Empty && version != Application.version && isNewVersionAvailable(Application.version, version)){
		var options = new MessageBoxOptions();
		options.OkButtonName = translator.getTranslation(Strings.UPDATE_DOWNLOAD);
		options.CancelButtonText = translator.getTranslation(Strings.UPDATE_SKIP);
		// The translated title has a {version} placeholder filled in, and each &n in the lore
		// becomes a line break.
		MessageBoxManager.Show(translator.getTranslation(Strings.UPDATE_TITLE).Replace("{version}",version), lore.Replace("&n","\n"), MessageBoxTypes.OkCancel, options, callback);
	}
}
	
	
/// <summary>
/// Only the OK result opens the store; cancelling does nothing.
/// </summary>
private void callback(MessageBoxResult result){
	if(result == MessageBoxResult.Ok){
		openStore();
	}
}
	
public void destoryGameObject(GameObject go){
	Destroy(go);
}
	
	
private bool isNewVersionAvailable(String currentVersion, String versionFromQuery){
	System.Version curVer = new System.Version(currentVersion);
	System.Version queryVer = new System.Version(versionFromQuery);
	// System.Version compares major, minor, build and revision in turn, so 2.0 is higher than
	// 1.9.9.
	if(curVer != null && queryVer != null && queryVer > curVer){
		print("Version "+versionFromQuery +" is higher than "+currentVersion);
		return true;
	}else{
		print("Version "+versionFromQuery +" is NOT higher than "+currentVersion);
		return false;
	}
}

/// <summary>
/// Handler for MsgBox dialogs: closes the box first, then opens the store on OK.
/// </summary>
public void userAnswer(int id, DialogResult btn){
	MsgBox.Close();
	if(btn == DialogResult.Ok){
		openStore();
	}
}

public void queryFail(String text){
	BannerOperator.getInstance().setReady(false);
}

public void donate(){
	Application.OpenURL("https://steamcommunity.com/tradeoffer/new/?partner=PARTNER_ID&token=TRADE_TOKEN");
}

public void gotoFacebook(){
	Application.OpenURL("https://www.facebook.com/examplestudio");
}
	
public static void openStore(){
	Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.casesimulator");
}

public void removeAds(){
	IAPManager.getInstance().buyProduct(IAPType.REMOVEADS);
}
}
