// Stands in for Prime31's Chartboost ads plug-in: logs calls; the manager's raise methods act as the native side.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class ChartboostAndroid
	{
		static HashSet<string> cached = new HashSet<string>();

		public static void init(string appId, string appSignature, bool requestInFirstSession)
		{
			Debug.Log("[Chartboost] init " + appId);
		}

		public static void setImpressionsUseActivities(bool use)
		{
			Debug.Log("[Chartboost] impressions use activities: " + use);
		}

		public static void cacheInterstitial(string location)
		{
			// The Chartboost plug-in asks the native SDK to fetch the ad and reports through
			// ChartboostAndroidManager's events. Here the location is only recorded, so
			// hasCachedInterstitial is true at once and no event fires.
			cached.Add(location);
			Debug.Log("[Chartboost] cache interstitial " + location);
		}

		public static bool hasCachedInterstitial(string location)
		{
			return cached.Contains(location);
		}

		public static void showInterstitial(string location)
		{
			cached.Remove(location);
			Debug.Log("[Chartboost] show interstitial " + location);
		}
	}

	public static class ChartboostAndroidManager
	{
		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string, string> didFailToCacheInterstitialEvent;
		public static event Action<string, string> didFinishInterstitialEvent;
		public static event Action<string> didCacheMoreAppsEvent;
		public static event Action<string, string> didFailToCacheMoreAppsEvent;
		public static event Action<string, string> didFinishMoreAppsEvent;

		public static void didCacheInterstitial(string location)
		{
			didCacheInterstitialEvent?.Invoke(location);
		}

		public static void didFailToCacheInterstitial(string location)
		{
			didFailToCacheInterstitialEvent?.Invoke(location, string.Empty);
		}

		public static void didFinishInterstitial(string location)
		{
			didFinishInterstitialEvent?.Invoke(location, string.Empty);
		}

		public static void didCacheMoreApps(string location)
		{
			didCacheMoreAppsEvent?.Invoke(location);
		}

		public static void didFailToCacheMoreApps(string location)
		{
			didFailToCacheMoreAppsEvent?.Invoke(location, string.Empty);
		}

		public static void didFinishMoreApps(string location)
		{
			didFinishMoreAppsEvent?.Invoke(location, string.Empty);
		}
	}
}
