/*
 * Sends named events to GameAnalytics on Android and iOS, and to Unity Analytics on Windows Phone
 * or Windows Store players and in the editor. On any other platform, events are only logged to the
 * console. init must run first. Off Android and iOS it destroys the GameAnalytics scene object
 * through AppManager, and on Windows or in the editor it starts the Unity Analytics SDK.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

//Klasa odpowiedzialna za logowanie zdarzen analytics
// android, ios:
// https://gameanalytics.com
//windows:
// https://analytics.unity3d.com (dodatkowe dependencje w Nuggetcie)
public class AnalyticsWrapper
{
    public AnalyticsWrapper()
    {
    }

	//zalezy od platformy
	public static void init() {
		
		if (Application.platform != RuntimePlatform.Android
			&& Application.platform != RuntimePlatform.IPhonePlayer)
		   {		
			GameObject ga = GameObject.Find("GameAnalytics");
			if(ga != null) {
				GameObject gameManager = GameObject.Find("GameManager");
				gameManager.GetComponent<AppManager>().destoryGameObject(ga);
			}
		}
	
		if(PlatformUtils.isWindows() || Application.isEditor)
			UnityAnalytics.StartSDK("UNITY_ANALYTICS_PROJECT_ID_PLACEHOLDER");
		
	}
	//zalezy od platformy
	public static void logEvent(string eventName, float eventValue)
	{
		Debug.Log ("LogEvent");
		if (Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		   {
			
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, eventValue);
			return;
		} else if (PlatformUtils.isWindows () || Application.isEditor) {
		

			// The custom event carries a single parameter keyed by the event name itself, holding
			// the value.
			UnityAnalytics.CustomEvent(eventName, new Dictionary<string, object>
			                       { 
									{eventName, eventValue},
				
			});       

		}
	}

	//zalezy od platformy
	public static void logEvent(string eventName)
	{
		Debug.Log ("LogEvent");
		if ( Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		   {
			
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
			return;
		} else if (PlatformUtils.isWindows () || Application.isEditor) {
			
			
			// Without a value the parameter is 0, so both overloads send the same shape of event
			// to Unity Analytics.
			UnityAnalytics.CustomEvent(eventName, new Dictionary<string, object>
			                       {
									{eventName, 0},
				
			});       
			
		}
	}



}
