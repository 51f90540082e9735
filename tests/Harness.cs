using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game's scene as the player does, in a fresh data folder, with the game's singletons
/// forgotten between tests.
public static class Harness
{
	public static string start(string platform = "editor", string data = null)
	{
		foreach(Type t in typeof(AppManager).Assembly.GetTypes())
			foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if(f.Name == "instance") f.SetValue(null, null);
		AppManager.hackDetected = false;
		AppManager.fbNetwork = false;
		AppManager.showAds = true;
		JackpotManager.todayJackpots = 0;
		OpeningPrepare.lastRarity = SkinRarity.BLUE;
		data = data ?? Directory.CreateTempSubdirectory("casesim").FullName;
		Scene.Start(platform, data);
		return data;
	}

	public static bool printed(string text)
	{
		return Engine.Output.Any(l => l.Contains(text));
	}
}
