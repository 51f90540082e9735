// Stand-in for the Unity engine's platform services (stubs/Unity): Application, SystemInfo, Debug, PlayerPrefs, Resources, assets, audio, WWW and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// Platform and paths are host settings (the player sets them); the answers of the integrity
	// and network checks are the engine's, set only by a test.
	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
		public static bool isEditor { get; set; } = true;
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistentData");
		public static string dataPath { get; set; } = Path.GetFullPath("Assets");
		/// <summary>
		/// Fixed here, while Unity returns the version set in the player settings.
		/// </summary>
		public static string version { get; } = "1.0";
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool genuineCheckAvailable { get; set; }
		public static bool genuine { get; set; } = true;
		/// <summary>
		/// Always English here, while Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
		/// <summary>
		/// The value is dropped, because the pace is set by how often Engine.Frame is called.
		/// </summary>
		public static int targetFrameRate { set { } }

		public static void OpenURL(string url) => Engine.Print("OpenURL: " + url);
	}

	public static class SystemInfo
	{
		public static string deviceModel => "PC " + RuntimeInformation.OSArchitecture;
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(text(message));

		public static void LogWarning(object message) => Engine.Print("Warning: " + text(message));

		public static void LogError(object message) => Engine.Print("Error: " + text(message));

		static string text(object message) => message == null ? "Null" : message.ToString();
	}

	// Kept in <persistentDataPath>/PlayerPrefs.json, read on first use and written on Save().
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> all
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(file))
					{
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
						{
							foreach (JsonProperty p in doc.RootElement.GetProperty("int").EnumerateObject())
								prefs[p.Name] = p.Value.GetInt32();
							foreach (JsonProperty p in doc.RootElement.GetProperty("float").EnumerateObject())
								prefs[p.Name] = p.Value.GetSingle();
							foreach (JsonProperty p in doc.RootElement.GetProperty("string").EnumerateObject())
								prefs[p.Name] = p.Value.GetString();
						}
					}
				}
				return prefs;
			}
		}

		internal static void forget() => prefs = null;

		public static bool HasKey(string key) => all.ContainsKey(key);

		public static int GetInt(string key, int defaultValue = 0) => all.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0) => all.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

		public static string GetString(string key, string defaultValue = "") => all.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value) => all[key] = value;

		public static void SetFloat(string key, float value) => all[key] = value;

		public static void SetString(string key, string value) => all[key] = value;

		public static void Save()
		{
			Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>
			{
				["int"] = new Dictionary<string, object>(), ["float"] = new Dictionary<string, object>(), ["string"] = new Dictionary<string, object>()
			};
			foreach (KeyValuePair<string, object> p in all)
				data[p.Value is int ? "int" : p.Value is float ? "float" : "string"][p.Key] = p.Value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	// Reads <dataPath>/Resources: any file as a TextAsset, a .png as a Sprite; there is no art, so
	// a sprite without a file is null.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			string key = typeof(T).Name + ":" + path;
			if (!cache.TryGetValue(key, out Object asset))
				cache[key] = asset = load(typeof(T), Path.Combine(Application.dataPath, "Resources", path));
			return asset as T;
		}

		static Object load(Type type, string path)
		{
			string dir = Path.GetDirectoryName(path), name = Path.GetFileName(path);
			if (type == typeof(TextAsset) && Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir, name + ".*"))
				{
					if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
						return new TextAsset(File.ReadAllText(f)) { name = name };
				}
			}
			if (type == typeof(Sprite) && File.Exists(path + ".png"))
			{
				Texture2D texture = Texture2D.fromPng(File.ReadAllBytes(path + ".png"));
				return texture == null ? null : new Sprite { name = name };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; }

		public int height { get; }

		// Size from a PNG header; null for data that is not a PNG.
		internal static Texture2D fromPng(byte[] data)
		{
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
				return null;
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
					return null;
			}
			return new Texture2D(bigEndian(data, 16), bigEndian(data, 20));
		}

		static int bigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
	}

	public class Sprite : Object
	{
		/// <summary>
		/// All arguments are ignored, so the sprite keeps no texture, rect or pivot, as a Unity
		/// sprite would.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { name = string.Empty };
	}

	public class AudioClip : Object
	{
	}

	// There is no audio device: playing takes the call and makes no sound.
	public class AudioSource : Behaviour
	{
		/// <summary>
		/// The clip is discarded and cannot be read back, while Unity keeps it on the source.
		/// </summary>
		public AudioClip clip { set { } }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
		}

		public void PlayDelayed(float delay)
		{
		}
	}

	// A real HTTP GET through one shared HttpClient (default proxy, so http_proxy is honoured).
	public class WWW
	{
		// The default proxy is asked on every request, as a new request in Unity would, not only on the first.
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new DefaultProxy() });

		class DefaultProxy : System.Net.IWebProxy
		{
			public System.Net.ICredentials Credentials { get; set; }
			public Uri GetProxy(Uri uri) => HttpClient.DefaultProxy.GetProxy(uri);
			public bool IsBypassed(Uri uri) => HttpClient.DefaultProxy.IsBypassed(uri);
		}
		internal static int inFlight;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;

		public WWW(string url)
		{
			Interlocked.Increment(ref inFlight);
			fetch(url);
		}

		async void fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url, cancel.Token).ConfigureAwait(false))
				{
					bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception x)
			{
				error = x.Message;
			}
			finally
			{
				Interlocked.Decrement(ref inFlight);
				done = true;
			}
		}

		public bool isDone => done;

		public string error { get; private set; }

		public byte[] bytes { get; private set; } = new byte[0];

		public string text => Encoding.UTF8.GetString(bytes);

		public Texture2D texture => Texture2D.fromPng(bytes);

		public void Dispose()
		{
			if (!done)
				cancel.Cancel();
		}

		public static string EscapeURL(string s) => HttpUtility.UrlEncode(s, Encoding.UTF8);
	}

	// Sign-in stand-in: a local user that always signs in (Engine.Reset signs it out); reports are printed and accepted.
	public static class Social
	{
		public static ILocalUser localUser { get; private set; } = new LocalUser();

		internal static void signOut() => localUser = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Print("Social: progress " + achievementID + " " + progress);
			callback?.Invoke(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Print("Social: score " + score + " on " + board);
			callback?.Invoke(true);
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public string userName => "Player";

			public Texture2D image => null;

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Engine.Print("Social: signed in as " + userName);
				callback?.Invoke(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		Texture2D image { get; }
	}
}
