using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game's scene as the player does, with the web stand-in, in a fresh data folder,
/// with the game's singletons forgotten between tests.
public static class Harness
{
	static Process server;
	static int port;

	/// The lines the game printed since its scene started (the player's console).
	public static readonly List<string> output = new List<string>();

	class Recorder : StringWriter
	{
		public override void WriteLine(string line) => output.Add(line);
	}

	static Harness() => Console.SetOut(new Recorder());

	/// The web stand-in (stubs/Server), started once for the test run on a free port; the game
	/// reaches it through the proxy setting, as stubs/start does with http_proxy. www: the folder of
	/// the studio's files (null: the shipped one).
	public static void web(string www = null)
	{
		if(server != null && www == null) return;
		if(server != null) { server.Kill(); server.WaitForExit(); }
		else
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		}
		string dir = Path.Combine(Scene.assets(), "..", "stubs", "Server");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "bin/Debug/net10.0/Server.dll --urls http://127.0.0.1:" + port + (www == null ? "" : " --WwwRoot=" + www));
		info.WorkingDirectory = dir;
		info.RedirectStandardOutput = true;
		server = Process.Start(info);
		server.OutputDataReceived += (s, e) => { };
		server.BeginOutputReadLine();
		for(int i = 0; i < 100; i++)
		{
			try { new TcpClient("127.0.0.1", port).Close(); return; }
			catch(SocketException) { System.Threading.Thread.Sleep(100); }
		}
	}

	public static string start(string platform = "editor", string data = null)
	{
		foreach(Type t in typeof(AppManager).Assembly.GetTypes())
			foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if(f.Name == "instance") f.SetValue(null, null);
		AppManager.hackDetected = false;
		AppManager.fbNetwork = false;
		AppManager.showAds = true;
		JackpotManager.todayJackpots = 0;
		JackpotManager.botsCount = 0;
		OpeningPrepare.lastRarity = SkinRarity.BLUE;
		web();
		data = data ?? Directory.CreateTempSubdirectory("casesim").FullName;
		output.Clear();
		Scene.Start(platform, data);
		return data;
	}

	public static bool printed(string text)
	{
		return output.Any(l => l.Contains(text));
	}
}
