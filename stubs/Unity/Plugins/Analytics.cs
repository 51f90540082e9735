// Stand-in for the analytics plug-ins (Unity Analytics and GameAnalytics): every call is printed.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId)
		{
			Engine.Print("Analytics: Unity started " + appId);
		}

		/// <summary>
		/// Nothing is sent or queued here: the event only becomes one printed line.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string line = "Analytics: Unity " + customEventName;
			foreach (var pair in eventData)
				line += " " + pair.Key + "=" + System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			Engine.Print(line);
		}
	}
}

namespace GameAnalyticsSDK
{
	public class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			Engine.Print("Analytics: GameAnalytics " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Engine.Print("Analytics: GameAnalytics " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
		}
	}
}
