// Stand-in for Unity Ads (UnityEngine.Advertisements): supported on Android, ready once initialised; a shown ad is printed and finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady()
		{
			return initialized;
		}

		/// <summary>The result comes when the video has played (the next frame), after the caller's own follow-up.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			Engine.Print("Ad: Unity Ads " + zoneId);
			if (options != null && options.resultCallback != null)
				LeanTween.delayedCall(0f, () => options.resultCallback(ShowResult.Finished));
		}
	}
}
