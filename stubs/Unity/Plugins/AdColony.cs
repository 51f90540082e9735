// Stand-in for the AdColony plug-in: configured zones become available a frame later; a rewarded video is printed and always completes.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public static Action<bool, string> OnAdAvailabilityChange;
	public static Action OnVideoStarted;
	public static Action<bool, string, int> OnV4VCResult;

	static readonly HashSet<string> available = new HashSet<string>();

	/// <summary>The zones load in the background, as the network does; each is announced once loaded.</summary>
	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		foreach (string zone in zoneIds)
			LeanTween.delayedCall(0f, () => {
				available.Add(zone);
				if (OnAdAvailabilityChange != null)
					OnAdAvailabilityChange(true, zone);
			});
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return available.Contains(zoneId);
	}

	public static void ShowV4VC(bool popup, string zoneId)
	{
		if (!IsV4VCAvailable(zoneId))
			return;
		Engine.Print("Ad: AdColony rewarded video");
		if (OnVideoStarted != null)
			OnVideoStarted();
		if (OnV4VCResult != null)
			OnV4VCResult(true, "", 1);
	}
}
