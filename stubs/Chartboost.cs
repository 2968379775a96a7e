// Stand-in for the Chartboost ad SDK, an ad service that is not rebuilt: ads are only logged. Its
// callbacks are public delegate fields, so the start can deliver them as the SDK would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLocation { Default, GameOver, HomeScreen }
	public enum CBImpressionError { }

	public static class Chartboost
	{
		static HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static Action<CBLocation> didDismissRewardedVideo;
		public static Action<CBLocation> didCloseRewardedVideo;
		public static Action<CBLocation> didClickRewardedVideo;
		public static Action<CBLocation> didCacheRewardedVideo;
		public static Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static Action<CBLocation, int> didCompleteRewardedVideo;
		public static Action<CBLocation> didDisplayRewardedVideo;
		public static Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost cacheInterstitial " + location);
			cached.Add(location);
		}

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost showInterstitial " + location);
			cached.Remove(location);
		}

		public static void cacheMoreApps(CBLocation location) { Debug.Log("Chartboost cacheMoreApps " + location); }
		public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost showMoreApps " + location); }
	}
}
