// Stand-ins for the ad SDKs the game calls (GssAdSdk.TenlogixAds, PelderixAdSdk.MelrovikAds,
// AlternateAdCall, ChartboostSDK.Chartboost and the "UnityAds" object's script). No ads are
// shown: each prints what it is asked.
using System.Collections.Generic;
using UnityEngine;

namespace GssAdSdk
{
	public static class TenlogixAds
	{
		public const int BannerTopLeftPosition = 0;
		public static void destroyBanners () => Debug.Log ("Ads: banners removed");
		public static void logScreen (string screen) => Debug.Log ("Ads: screen " + screen);
		public static void getBanner (string place, int position, bool show) => Debug.Log ("Ads: banner asked at " + place);
	}
}

namespace PelderixAdSdk
{
	public static class MelrovikAds
	{
		public static void destroyBanners () => Debug.Log ("Ads: banners removed");
		public static void logScreen (string screen) => Debug.Log ("Ads: screen " + screen);
	}
}

public static class AlternateAdCall
{
	public static void CallInterstitialAd (string place) => Debug.Log ("Ads: interstitial asked at " + place);
}

/// <summary>The script on the scene's "UnityAds" object.</summary>
public class UnityAds : MonoBehaviour
{
	void ShowUnityVideo () => Debug.Log ("Ads: video ad asked");
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ();
	}

	/// <summary>An interstitial is there for a location once cached; showing it uses it up.</summary>
	public static class Chartboost
	{
		static HashSet<CBLocation> cached = new HashSet<CBLocation> ();
		public static bool hasInterstitial (CBLocation location) => cached.Contains (location);
		public static void cacheInterstitial (CBLocation location) => cached.Add (location);
		public static void showInterstitial (CBLocation location)
		{
			if (cached.Remove (location)) Debug.Log ("Ads: Chartboost interstitial shown");
		}
	}
}
